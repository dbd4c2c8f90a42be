/*
 * Sets an offline profile with onboarding, squad restriction and allies on level-up turned on, all
 * missions locked, Burstly off and verbose errors on.
 */
using Cytera.Core;

public class ConfigLocal : IConfigFile
{
    public override void Execute()
    {
		Configure.Set(ConfigConstants.ACCELEROMETER_TILT,					true);
		Configure.Set(ConfigConstants.UNLOCK_ALL_MISSIONS,					false);
		Configure.Set(ConfigConstants.ADD_ALLY_ON_LEVELUP,					true);
		Configure.Set(ConfigConstants.RESTRICT_VALID_SQUADS,				true);
		Configure.Set(ConfigConstants.FEATURE_ENABLE_ONBOARDING,			true);
		// Local loading is allowed and the file name is chosen together; ConfigUnitTest picks the
		// same file name.
		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,				true);
		Configure.Set(ConfigConstants.PLAYER_JSON_FILE,    					"emptyPlayerJson");
		
		Configure.Set(ConfigConstants.BURSTLY,								false);
		
		Configure.Set(ConfigConstants.NETWORK_MODE,							false);
		
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"foomoo");
		
		Configure.Set(ConfigConstants.DEBUG_VERBOSE_ERRORS,					true);
    }
}
