/*
 * Sets eight configuration keys through Configure.Set, turning on all missions, allies on
 * level-up, tilt and local player JSON, while networking, onboarding and squad restriction stay
 * off.
 */
using Cytera.Core;

public class ConfigDesign : IConfigFile
{
	public override void Execute()
	{
		Configure.Set(ConfigConstants.UNLOCK_ALL_MISSIONS,                true);
		Configure.Set(ConfigConstants.ADD_ALLY_ON_LEVELUP,                true);
		Configure.Set(ConfigConstants.RESTRICT_VALID_SQUADS,              false);
		Configure.Set(ConfigConstants.ACCELEROMETER_TILT,                 true);
		Configure.Set(ConfigConstants.NETWORK_MODE,                       false);
		Configure.Set(ConfigConstants.FEATURE_ENABLE_ONBOARDING,          false);
		// The value is passed as an int, and ConfigKarel sets the same 3600.
		Configure.Set(ConfigConstants.RESTART_FROM_SUSPEND_SECS,          3600);   // 1 hour
		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,            true);
	}
}
