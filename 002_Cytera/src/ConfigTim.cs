/*
 * Listens to the onboarding log channel and ignores the default one, then turns on onboarding,
 * drag and drop, gamelog timestamps and tilt, unlocks all missions, and sets versions and the MOTD
 * minimum level.
 */
using Cytera.Core;
using UnityEngine;

public class ConfigTim : IConfigFile
{
	public override void Execute()
	{
		GameLog.Listen(new string[]{GameLog.KEY_ONBOARDING});
		GameLog.Ignore(new string[]{GameLog.KEY_DEFAULT});
		
		// Player settings helpers
		Configure.Set(ConfigConstants.ACCELEROMETER_TILT,                   true);
		Configure.Set(ConfigConstants.UNLOCK_ALL_MISSIONS,                  true);
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,                        "foo13");
		Configure.Set(ConfigConstants.FEATURE_ENABLE_ONBOARDING,            true);
		Configure.Set(ConfigConstants.GAMELOG_TIMESTAMPS,                   true);
		
		// Both the player data version and the editor client version are set here; ConfigJosh,
		// ConfigMilan2 and ConfigRobby use the same editor version.
		Configure.Set(ConfigConstants.PLAYER_DATA_VERSION,                  "1.0.4");
		Configure.Set(ConfigConstants.EDITOR_CLIENT_VERSION,                "1.3.0");
		
		// MOTD feature values
		Configure.Set(ConfigConstants.MOTD_MINIMUM_LEVEL,                   0);
		
		Configure.Set(ConfigConstants.FEATURE_ENABLE_DRAG_DROP,             true);

		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,            	true);
	}
}
