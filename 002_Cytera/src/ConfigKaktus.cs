/*
 * Builds an offline profile: it listens to two log channels, turns analytics and third-party
 * services off, disables networking and the CDN, and unlocks all missions without squad
 * restrictions while allowing local player JSON.
 */
using Cytera.Core;

public class ConfigKaktus : IConfigFile
{
	public override void Execute()
	{
		GameLog.Listen(new string[]{"RESOURCES", "NETWORKING"});

		Configure.Set(ConfigConstants.ANALYTICS,							false);
		
		Configure.Set(ConfigConstants.ELVOFEN_ANALYTICS_SERVICE,                false);
		Configure.Set(ConfigConstants.BURSTLY,                              false);
		Configure.Set(ConfigConstants.REFERRAL_STORE,                       false);
		Configure.Set(ConfigConstants.TAPJOY,                               false);
		Configure.Set(ConfigConstants.KOCHAVA,                              false);
		Configure.Set(ConfigConstants.COM_SCORE,                            false);
		Configure.Set(ConfigConstants.FACEBOOK,                             false);
		
		Configure.Set(ConfigConstants.NETWORK_MODE,							false);
		Configure.Set(ConfigConstants.USE_CDN,								false);
		
		// The API prefix and the server address are set even though NETWORK_MODE is set to false
		// above.
		Configure.Set(ConfigConstants.API_PREFIX,							"starwars-api/");
		Configure.Set(ConfigConstants.SERVER_ADDRESS,						"http://qa-server.example/");
		
		// ConfigRobby2 uses the same suffix value, so the two profiles share it.
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"x2");
		
		Configure.Set(ConfigConstants.RESTRICT_VALID_SQUADS,				false);
		Configure.Set(ConfigConstants.UNLOCK_ALL_MISSIONS,					true);
		
		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,				true);
	}
}
