/*
 * Listens to four log channels and sets a networked profile that uses the CDN, with onboarding
 * off, a fixed device suffix, a server address and API prefix, and local player JSON allowed.
 */
using Cytera.Core;

public class ConfigMilan : IConfigFile
{
	public override void Execute()
	{
		// Each channel is passed in its own one-element array, so there is one Listen call per
		// channel.
		GameLog.Listen(new string[]{GameLog.KEY_INTEGRATION});
		GameLog.Listen(new string[]{GameLog.KEY_NETWORKING});
		GameLog.Listen(new string[]{GameLog.KEY_SOUND});
		GameLog.Listen(new string[]{GameLog.KEY_AGE_GATE});
		
		Configure.Set(ConfigConstants.FEATURE_ENABLE_ONBOARDING,			false);
		
		Configure.Set(ConfigConstants.USE_CDN,								true);
		
		Configure.Set(ConfigConstants.NETWORK_MODE,							true);
		Configure.Set(ConfigConstants.RANDOM_DEVICE,						false);
		
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"dev-beta");
		
		Configure.Set(ConfigConstants.SERVER_ADDRESS,						"http://qa-server.example/");
		Configure.Set(ConfigConstants.API_PREFIX,							"starwars-api/");

		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,				true);
	}
}
