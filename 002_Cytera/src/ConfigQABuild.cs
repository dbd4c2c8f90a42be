/*
 * Sets a networked QA profile with progression restrictions on, RANDOM_DEVICE off and a fixed
 * device suffix, then turns analytics and every third-party service key off; it matches
 * ConfigDevBuild key for key except for the server address.
 */
using Cytera.Core;

public class ConfigQABuild : IConfigFile
{
	public override void Execute()
	{
		// Correct dev build configuration
		Configure.Set(ConfigConstants.ACCELEROMETER_TILT,					true);
		// RESTRICT_VALID_SQUADS on with UNLOCK_ALL_MISSIONS off keeps progression-based gating,
		// the reverse of ConfigDesign.
		Configure.Set(ConfigConstants.RESTRICT_VALID_SQUADS,				true);
		Configure.Set(ConfigConstants.UNLOCK_ALL_MISSIONS,					false);
		Configure.Set(ConfigConstants.ADD_ALLY_ON_LEVELUP,					false);
		Configure.Set(ConfigConstants.NETWORK_MODE,							true);		
		Configure.Set(ConfigConstants.SERVER_ADDRESS,						"http://some.qa.server/");
		Configure.Set(ConfigConstants.RANDOM_DEVICE,						false);
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"v1.0");

		// Turn off analytics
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
