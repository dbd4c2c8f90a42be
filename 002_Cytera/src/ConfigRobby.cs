/*
 * Sets an offline profile that listens to the loading log channel, runs the app in the background,
 * unlocks all missions and difficulties without squad restriction, turns onboarding off, fixes the
 * player data version and local player JSON file, raises four state thresholds and enables verbose
 * errors.
 */
using System;
using Cytera.Core;

public class ConfigRobby : IConfigFile
{
	public override void Execute()
	{
		// Loading Logger
		GameLog.Listen(new string[]{GameLog.KEY_LOADING});

		// Unity specific configuration values
		Configure.Set(ConfigConstants.RUN_APP_IN_BACKGROUND,                true);
		
		// Editor client versions
		Configure.Set(ConfigConstants.EDITOR_CLIENT_VERSION,                "1.3.0");
		
		// Player settings helpers
		Configure.Set(ConfigConstants.ACCELEROMETER_TILT,                   true);

		// Of these profiles, only this one sets UNLOCK_ALL_DIFFICULTIES.
		Configure.Set(ConfigConstants.RESTRICT_VALID_SQUADS,                false);
		Configure.Set(ConfigConstants.UNLOCK_ALL_MISSIONS,                  true);
		Configure.Set(ConfigConstants.UNLOCK_ALL_DIFFICULTIES,              true);
		Configure.Set(ConfigConstants.FEATURE_ENABLE_ONBOARDING,            false);

		// Player Data Version (e.g. 1.0.6a)
		Configure.Set(ConfigConstants.PLAYER_DATA_VERSION,                  "1.0.7");
		
		// Enable Local Experiment Testing
		Configure.Set(ConfigConstants.ENABLE_LOCAL_EXPERIMENT_TEST,			false);
		
		// Enable loading player data locally
		Configure.Set(ConfigConstants.ALLOW_LOCAL_PLAYER_JSON,              true);
		Configure.Set(ConfigConstants.PLAYER_JSON_FILE,    					"playerJsonAdvanced");
		
		// Enable or disable state instrumentation thresholds
		Configure.Set(ConfigConstants.FPS_THRESHOLD,						100000);
		// All four threshold keys receive the same int, and all four appear in
		// ConfigConstants.SETTINGS_WHITELIST.
		Configure.Set(ConfigConstants.INFO_THRESHOLD,						100000);
		Configure.Set(ConfigConstants.INSTRUMENTATION_THRESHOLD,			100000);
		Configure.Set(ConfigConstants.LOAD_TIMES_THRESHOLD,					100000);
		
		// Networking
		Configure.Set(ConfigConstants.NETWORK_MODE,							false);		
		Configure.Set(ConfigConstants.RANDOM_DEVICE,						false);
		
		Configure.Set(ConfigConstants.DEVICE_SUFFIX,						"x52");
		
		// A server address and an empty API prefix are set while NETWORK_MODE above is false.
		Configure.Set(ConfigConstants.SERVER_ADDRESS,						"http://localhost:8080/");
		Configure.Set(ConfigConstants.API_PREFIX,							"");
    	
		Configure.Set(ConfigConstants.DEBUG_VERBOSE_ERRORS,					true);		
	}
}
