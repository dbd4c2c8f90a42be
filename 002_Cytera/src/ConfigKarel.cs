/*
 * Sets an offline profile with a fixed device suffix, a server address and API prefix, local
 * player JSON allowed and a 3600-second suspend restart, then turns analytics, third-party
 * services and GameCenter off.
 */
using Cytera.Core;

public class ConfigKarel : IConfigFile
{
	public override void Execute()
	{
		Configure.Set(ConfigConstants.NETWORK_MODE,							false);
		Configure.Set(ConfigConstants.RANDOM_DEVICE,						false);
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"dev-alpha");
		Configure.Set(ConfigConstants.SERVER_ADDRESS,						"http://qa-server.example/");
		Configure.Set(ConfigConstants.API_PREFIX,							"starwars-api/");
		Configure.Set(ConfigConstants.RESTART_FROM_SUSPEND_SECS,			3600);
		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,				true);
		
		// This block matches the analytics block in ConfigDevBuild, ConfigKaktus and ConfigQABuild
		// key for key; of these profiles, only this one also sets GAME_CENTER.
		Configure.Set(ConfigConstants.ANALYTICS,							false);
		Configure.Set(ConfigConstants.ELVOFEN_ANALYTICS_SERVICE,                false);
		Configure.Set(ConfigConstants.BURSTLY,                              false);
		Configure.Set(ConfigConstants.REFERRAL_STORE,                       false);
		Configure.Set(ConfigConstants.TAPJOY,                               false);
		Configure.Set(ConfigConstants.KOCHAVA,                              false);
		Configure.Set(ConfigConstants.COM_SCORE,                            false);
		Configure.Set(ConfigConstants.FACEBOOK,                             false);
		
		Configure.Set(ConfigConstants.GAME_CENTER,                         false);
	}
}
