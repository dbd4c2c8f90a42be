/*
 * Sets a networked profile with progression restrictions on and a fixed device suffix, then turns
 * every analytics and third-party service key off; ConfigQABuild matches it except for the server
 * address.
 */
using Cytera.Core;

public class ConfigDevBuild : IConfigFile
{
	public override void Execute()
	{
		Configure.Set(ConfigConstants.ACCELEROMETER_TILT,					true);
		Configure.Set(ConfigConstants.RESTRICT_VALID_SQUADS,				true);
		Configure.Set(ConfigConstants.UNLOCK_ALL_MISSIONS,					false);
		Configure.Set(ConfigConstants.ADD_ALLY_ON_LEVELUP,					false);
		Configure.Set(ConfigConstants.NETWORK_MODE,							true);		
		Configure.Set(ConfigConstants.SERVER_ADDRESS,						"http://some.dev.server/");
		Configure.Set(ConfigConstants.RANDOM_DEVICE,						false);
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"v1.0");
		
		// Each service key is switched off on its own, apart from ANALYTICS, so removing one line
		// leaves that key unset by this profile.
		Configure.Set(ConfigConstants.ANALYTICS,							false);
		Configure.Set(ConfigConstants.ELVOFEN_ANALYTICS_SERVICE,				false);
		Configure.Set(ConfigConstants.BURSTLY,								false);
		Configure.Set(ConfigConstants.REFERRAL_STORE,						false);
		Configure.Set(ConfigConstants.TAPJOY,								false);
		Configure.Set(ConfigConstants.KOCHAVA,								false);
		Configure.Set(ConfigConstants.COM_SCORE,							false);
		Configure.Set(ConfigConstants.FACEBOOK,								false);
	}
}
