using UnityEngine;
using System;

/**
 * This class contains all the unique keys that are used as lookups
 * to our game configurations.
 */
public class ConfigConstants
{
	/**
	 	Supress saving on Cytera.Core and any connectors
		Setting it from control panel will have no effect
	*/
	public const string UNIT_TESTING						= "UNIT_TESTING";

	/**
		Used to override client version without building the binary
		Setting it from control panel will have no effect
	*/
	public const string EDITOR_CLIENT_VERSION				= "EDITOR_CLIENT_VERSION";
	
	/**
		Used to select prototype shop
		Setting it from control panel will have no effect
	*/
	public const string IAP_SHOP_TYPE						= "IAP_SHOP_TYPE";

	/**
		Allow players to read from review JSON
		Setting it from control panel will have no effect
	*/
	public const string ALLOW_LOCAL_PLAYER_JSON				= "ALLOW_LOCAL_PLAYER_JSON";

	/**
		Name of the local JSON file to load the player localy
		Setting it from control panel will have no effect
	*/
	public const string PLAYER_JSON_FILE					= "PLAYER_JSON_FILE";

	/**
	* Restrict squads to battle specific missions and levels based on game progress
	*/
	public const string RESTRICT_VALID_SQUADS				= "RESTRICT_VALID_SQUADS";
	
  	/**
	* Unlock all missions to battle
	*/
	public const string UNLOCK_ALL_MISSIONS					= "UNLOCK_ALL_MISSIONS";
	
	/**
	* Unlock all difficulties to battle on
	*/
	public const string UNLOCK_ALL_DIFFICULTIES				= "UNLOCK_ALL_DIFFICULTIES";
	
	/**
	* Add an ally to your player data every time you gain a new level.
	*/
	public const string ADD_ALLY_ON_LEVELUP					= "ADD_ALLY_ON_LEVELUP"; 
	
	/**
	* Continuous tap warning
	*
	* Shows "TAP MORE" warning to let users know they need to tap more to continue.
	*/
	public const string OVERTAPS_BEFORE_WARN				= "OVERTAPS_BEFORE_WARN";
	/// <summary>
	/// Paired with OVERTAPS_BEFORE_WARN; how often the warning repeats once the limit is passed.
	/// </summary>
	public const string OVERTAPS_MODULUS					= "OVERTAPS_MODULUS";
	
	/**
	* Continuous tap dialog
	*
	* Shows "BUY" popup to suggest player should buy a play instead of wasting their credits
	*/
	public const string OVERTAPS_BEFORE_DIALOG				= "OVERTAPS_BEFORE_DIALOG";
	/// <summary>
	/// Minimum gap in seconds between overtap warnings.
	/// </summary>
	public const string SECS_BETWEEN_OVERTAP_WARNINGS		= "SECS_BETWEEN_OVERTAP_WARNINGS";

	/**
	* Post init update 
	* Post init updates country targeting data, etc..
	*/
	public const string POST_INIT_INTERVAL_SECS				= "POST_INIT_INTERVAL_SECS";

	/**
	* Message of the day [MOTD] configurations
	*/
	public const string MOTD_MINIMUM_LEVEL 					= "MOTD_MINIMUM_LEVEL";
	public const string MOTD_TIMESTAMP		 				= "MOTD_TIMESTAMP";
	public const string MOTD_SEEN_DATA 						= "MOTD_SEEN_DATA";
	public const string MOTD_ACTION_DATA 					= "MOTD_ACTION_DATA";

	/**
	* Configuration settings for the onboarding experience.
	*/
	public const string FEATURE_ENABLE_ONBOARDING			= "FEATURE_ENABLE_ONBOARDING";
	
	/**
	* Enable drag and drop on the squad screen? Set to true to allow it.
	*/
	public const string FEATURE_ENABLE_DRAG_DROP			= "FEATURE_ENABLE_DRAG_DROP";
	
	/**
	* Enable the leader board feature? Set to true to allow it.
	*/
	public const string FEATURE_ENABLE_LEADERBOARDS			= "FEATURE_ENABLE_LEADERBOARDS";
	
	/**
	* Enable the ability to rename the player? Set to true to allow it.
	*/
	public const string FEATURE_ENABLE_RENAME_USER 			= "FEATURE_ENABLE_RENAME_USER";

	/**
	* Enable the battle tap and hold strafing feature? Set to true to allow it.
	*/
	public const string FEATURE_ENABLE_BATTLE_TAP_HOLD	= "FEATURE_ENABLE_BATTLE_TAP_HOLD";

	/// <summary>
	/// Master switch for notifications.
	/// </summary>
	public const string NOTIFICATION_ENABLED = "NOTIFICATION_ENABLED";

	/**
	* Battle timing configurations needed to keep all clients synchronized.
	*/
	public const string BATTLE_TIMING_VERSION					= "BATTLE_TIMING_VERSION";
	public const string BATTLE_TIMING_START_TURN 				= "BATTLE_TIMING_START_TURN";
	public const string BATTLE_TIMING_START_TURN_AI 			= "BATTLE_TIMING_START_TURN_AI";
	public const string BATTLE_TIMING_CHARGE_DELAY 				= "BATTLE_TIMING_CHARGE_DELAY";
	public const string BATTLE_TIMING_CHARGE_DELAY_AI 			= "BATTLE_TIMING_CHARGE_DELAY_AI";
	public const string BATTLE_TIMING_READY_DELAY 				= "BATTLE_TIMING_READY_DELAY";
	public const string BATTLE_TIMING_READY_DELAY_AI 			= "BATTLE_TIMING_READY_DELAY_AI";
	/// <summary>
	/// The key string differs from the constant name; lookups use the string, so renaming the
	/// constant must not change it.
	/// </summary>
	public const string BATTLE_TIMING_EFFECTS_CHECK_DELAY 		= "TIMING_EFFECTS_CHECK_DELAY";
	public const string BATTLE_TIMING_EFFECTS_CHECK_DELAY_AI 	= "TIMING_EFFECTS_CHECK_DELAY_AI";
	public const string BATTLE_TIMING_AI_CHOICE_DELAY			= "BATTLE_TIMING_AI_CHOICE_DELAY";
	public const string BATTLE_TIMING_MINIMUM_END_TURN			= "BATTLE_TIMING_MINIMUM_END_TURN";

	/**
	* State Thresholds
	*/
	public const string INSTRUMENTATION_THRESHOLD			= "INSTRUMENTATION_THRESHOLD";
	public const string FPS_THRESHOLD						= "FPS_THRESHOLD";
	public const string LOAD_TIMES_THRESHOLD				= "LOAD_TIMES_THRESHOLD";
	public const string INFO_THRESHOLD						= "INFO_THRESHOLD";

	// ignore application.logmessages in gamelog without full stacktrace
	public const string DEBUG_VERBOSE_ERRORS				= "DEBUG_VERBOSE_ERRORS";

	// disable  devices with low performance (weaker than CPU ADSP 21 Mhz dual core)
	public const string DISABLE_LOW_PERF_DEVICES			= "DISABLE_LOW_PERF_DEVICES";

	/// <summary>
	/// Keys the server is allowed to change at runtime; any key left out can be set only by a
	/// preset. The constants referenced here are compile-time, so their place further down the file
	/// is fine.
	/// </summary>
	public static string[] SETTINGS_WHITELIST = new string[] 
	{ 
		TRAN_MAX_QUEUE_SIZE, 
		TRAN_MAX_QUEUE_WAIT,
		LOGGING_MAX_QUEUE_SIZE, 
		LOGGING_MAX_QUEUE_WAIT,
		FPS_THRESHOLD,
		INFO_THRESHOLD,
		INSTRUMENTATION_THRESHOLD,
		LOAD_TIMES_THRESHOLD,
		KILLSWITCH_BURSTLY,
		ELVOFEN_ANALYTICS_PAUSABLE 
	};
	
	// ignore this setting COMPLETELY
	public const string CULTURE_OVERRIDE					= "CULTURE_OVERRIDE";


	/**
	* Inferred crash thresholds
	*/
	public const string INFERRED_CRASH_LOG_THRESHOLD		= "INFERRED_CRASH_LOG_THRESHOLD";
	
	/**
	* Transactions
	*/
	public const string TRAN_MAX_QUEUE_WAIT					= "TRAN_MAX_QUEUE_WAIT";
	/// <summary>
	/// Together with TRAN_MAX_QUEUE_WAIT, sets when queued transactions are sent; both are in the
	/// whitelist.
	/// </summary>
	public const string TRAN_MAX_QUEUE_SIZE					= "TRAN_MAX_QUEUE_SIZE";
	public const string DEBUG_TRANSACTIONS					= "DEBUG_TRANSACTIONS";

	/**
	* Gamelogger
	*/
	public const string LOGGING_MAX_QUEUE_WAIT				= "LOGGING_MAX_QUEUE_WAIT";
	/// <summary>
	/// Same size and wait pair as the transaction queue, used for the game logger queue.
	/// </summary>
	public const string LOGGING_MAX_QUEUE_SIZE				= "LOGGING_MAX_QUEUE_SIZE";
	
	/**
	* Session Management
	* Indicates the the game should be restarted in the event the game has spent more than X
	* seconds in the background.
	*/
	public const string RESET_COOKIE_FROM_SUSPEND_SECS		= "RESET_COOKIE_FROM_SUSPEND_SECS";
	/// <summary>
	/// Seconds spent in the background before the game restarts; presets use 3600, which is one
	/// hour.
	/// </summary>
	public const string RESTART_FROM_SUSPEND_SECS			= "RESTART_FROM_SUSPEND_SECS";
	/// <summary>
	/// Related timeouts for other session actions, also in seconds.
	/// </summary>
	public const string RESTART_OTHER_ACTIONS_SECS			= "RESTART_OTHER_ACTIONS_SECS";

	/**
	* Player Settings
	*/
	public const string ACCELEROMETER_TILT					= "ACCELEROMETER_TILT";
	
	/**
	* Gamelogger
	*/
	public const string GAMELOG_TIMESTAMPS					= "GAMELOG_TIMESTAMPS";
	
	/**
	* Developer tools
	*/
	public const string DEVELOPERS_TOOLS					= "DEVELOPERS_TOOLS";
	
	/**
	* Sets the number of dependencies that can be processed in parallel.
	*/
	public const string SERIAL_DEPENDENCIES					= "SERIAL_DEPENDENCIES";
	
	/**
	* Sets Unity to run in background or not 
	*/
	public const string RUN_APP_IN_BACKGROUND				= "RUN_APP_IN_BACKGROUND";
	/// <summary>
	/// Forces the connection test at CONNECTION_TEST_ADDRESS to run.
	/// </summary>
	public const string FORCE_CONNECTION_TEST				= "FORCE_CONNECTION_TEST";
	
	/**
	* Network Connectivity
	*/
	public const string NETWORK_MODE						= "NETWORK_MODE";					// Enable networking
	/// <summary>
	/// Ends with a slash; API_PREFIX is appended after it.
	/// </summary>
	public const string SERVER_ADDRESS						= "SERVER_ADDRESS";					// Server URL (i.e. http://server_url_here:8080/)
	public const string LOGGING_MODE						= "LOGGING_MODE";					// Enable remote logging
	public const string LOGGING_ADDRESS						= "LOGGING_ADDRESS";				// Log to the main server or to a specific server
	/// <summary>
	/// Path segment between SERVER_ADDRESS and each endpoint; it may be empty.
	/// </summary>
	public const string API_PREFIX							= "API_PREFIX";
	public const string SIGN_REQUESTS						= "SIGN_REQUESTS";
	public const string CONNECTION_TEST_ADDRESS				= "CONNECTION_TEST_ADDRESS";
	/// <summary>
	/// Turns off all saving; the unit-test preset sets it.
	/// </summary>
	public const string SUPRESS_SAVE						= "SUPRESS_SAVE";

	/**
	* Local Player Data Overrides
	*/
	public const string PLAYER_DATA_VERSION					= "PLAYER_DATA_VERSION";
	/// <summary>
	/// Loads experiments locally in place of from the server.
	/// </summary>
	public const string ENABLE_LOCAL_EXPERIMENT_TEST		= "ENABLE_LOCAL_EXPERIMENT_TEST";
	
	/**
	* Http authorization header
	*/
	public const string SSL_AUTH_HEADER						= "SSL_AUTH_HEADER";
	
	/**
	* Device Identification
	*/
	public const string RANDOM_DEVICE						= "RANDOM_DEVICE";    				// Randomize new player ID
	/// <summary>
	/// Appended to device IDs so that each tester or preset gets its own player.
	/// </summary>
	public const string DEVICE_SUFFIX						= "DEVICE_SUFFIX";    				// Device random UUIDs for users to enable testing

	public const string USE_CDN								= "USE_CDN";						// Use CDN for serving AssetBundles

	/**
	* Purchase Simulation
	*/
	public const string SIMULATE_PURCHASES					= "SIMULATE_PURCHASES";				// Don't attempt real Store transactions.
	
	/**
	* Analytics
	*/
	public const string ANALYTICS							= "ANALYTICS";						// Enable all internal and third party analytics
	
	public const string ELVOFEN_ANALYTICS_SERVICE				= "ELVOFEN_ANALYTICS_SERVICE";			// Enable internal analytics
	/// <summary>
	/// In the whitelist, so the server can switch pause support at runtime.
	/// </summary>
	public const string ELVOFEN_ANALYTICS_PAUSABLE				= "ELVOFEN_ANALYTICS_PAUSABLE";			// Enable supporting developerPaused LifecycleIntent

	public const string BURSTLY								= "BURSTLY";						// Enable Burstly
	/// <summary>
	/// In the whitelist, so the server can cut the Burstly integration without a new build.
	/// </summary>
	public const string KILLSWITCH_BURSTLY					= "KILLSWITCH_BURSTLY";				// Turn off Burstly SDK integration instantly
	public const string BURSTLY_RESUME_CHECK				= "BURSTLY_RESUME_CHECK";			// Check timestamp from lastMenuLoad when coming from background

	public const string REFERRAL_STORE						= "REFERRAL_STORE";					// Enable Referral Store
	public const string TAPJOY								= "TAPJOY";							// Enable Tapjoy
	public const string KOCHAVA								= "KOCHAVA";						// Enable Kochava
	public const string COM_SCORE							= "COM_SCORE";						// Enable ComScore
	public const string FACEBOOK							= "FACEBOOK";						// Enable Facebook
	/// <summary>
	/// Must be false for EU builds.
	/// </summary>
	public const string GAME_CENTER							= "GAME_CENTER";					// Enable GameCenter (DISABLE THIS FOR EU BUILD!!!)
	
	/**
	* Local Notifications
	* This is configurable for iOS and Android users to subcribe and unsubcribe. 
	* These values help pass along data to local notifications in the users game settings 
	* based on their preferences.
	*/
	public const string LOCAL_NOTIFICATION					= "LOCAL_NOTIFICATION";
	
	/**
	* Burstly Identifiers
	*
	* These ad zones will be overwritten in the engine based on the TargetedReelAd configurations.
	*
	* All ads are first party and target players by level and episode completion.
	*/
	public const string BURSTLY_PUBLISHER_ID				= "BURSTLY_PUBLISHER_ID";
	/// <summary>
	/// The zone keys may be replaced at runtime from the targeted ad configurations.
	/// </summary>
	public const string BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID = "BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID";
	public const string BURSTLY_RESUME_INTERSTITIAL_ZONE_ID = "BURSTLY_RESUME_INTERSTITIAL_ZONE_ID";
	public const string BURSTLY_POST_LEVEL_INTERSTITIAL_ZONE_ID	= "BURSTLY_POST_LEVEL_INTERSTITIAL_ZONE_ID";
	public const string BURSTLY_PRESHOP_INTERSTITIAL_ZONE_ID = "BURSTLY_PRESHOP_INTERSTITIAL_ZONE_ID";
	/// <summary>
	/// The stored string is the lookup key; it must stay as the engine reads it.
	/// </summary>
	public const string BURSTLY_ICON_BANNER_ID				= "BURSTLY_ICON_BUNNER_ID";
	public const string BURSTLY_PREGAME_INFO_MISSION_ID		= "BURSTLY_PREGAME_INFO_MISSION_ID";							// #PreGameInfo Link to support
	
	/**
	* TapJoy Identifiers
	*/
	public const string TAPJOY_APP_ID 						= "TAPJOY_APP_ID";
	/// <summary>
	/// A credential key; its value should be kept out of presets that are shared.
	/// </summary>
	public const string TAPJOY_APP_SECRET 					= "TAPJOY_APP_SECRET";

	/**
	* Facebook Identifiers
	*/
	public const string FACEBOOK_APP_ID						= "FACEBOOK_APP_ID";

	/**
	* GameCenter Identifiers
	*/
	// Leader board
	public const string GS_LEADERBOARD_ID1					= "GS_LEADERBOARD_ID1";

	// Achievements
	public const string GS_ACHIEVEMENT_C1					= "GS_ACHIEVEMENT_C1";
	public const string GS_ACHIEVEMENT_C2					= "GS_ACHIEVEMENT_C2";
	public const string GS_ACHIEVEMENT_C3					= "GS_ACHIEVEMENT_C3";
	public const string GS_ACHIEVEMENT_C4					= "GS_ACHIEVEMENT_C4";
	public const string GS_ACHIEVEMENT_C5					= "GS_ACHIEVEMENT_C5";
	public const string GS_ACHIEVEMENT_C6					= "GS_ACHIEVEMENT_C6";
	public const string GS_ACHIEVEMENT_PVP					= "GS_ACHIEVEMENT_PVP";
	public const string GS_ACHIEVEMENT_PVP1					= "GS_ACHIEVEMENT_PVP1";
	public const string GS_ACHIEVEMENT_PVP2					= "GS_ACHIEVEMENT_PVP2";
	public const string GS_ACHIEVEMENT_PVP3					= "GS_ACHIEVEMENT_PVP3";

	/**
	* Android Identifiers
	*/
	public const string ANDROID_BUNDLE_ID					= "ANDROID_BUNDLE_ID";
	/// <summary>
	/// Holds product SKUs.
	/// </summary>
	public const string ANDROID_IN_APP_KEY					= "ANDROID_IN_APP_KEY";											// Product SKUs
	public const string ANDROID_CREATE_PLUGIN				= "ANDROID_CREATE_PLUGIN";

	/**
	* Android Google Services
	*/
    public const string ANDROID_GS_SIGN_IN_REQUESTED        = "ANDROID_GS_SIGN_IN_REQUESTED";                               // true
	
	/**
	* Cytera URLs
	*/
	public const string CYTERA_TERMS_OF_USE_URL				= "CYTERA_TERMS_OF_USE_URL";
	public const string CYTERA_PRIVACY_POLICY_URL			= "CYTERA_PRIVACY_POLICY_URL";
	public const string CYTERA_HELP_URL						= "CYTERA_HELP_URL";

	/**
	* Player Settings
	*/
	public const string PLAYER_SETTINGS_BATTLE_SPEED		= "PLAYER_SETTINGS_BATTLE_SPEED";
	public const string PLAYER_SETTINGS_SOUND_VOLUME		= "PLAYER_SETTINGS_SOUND_VOLUME";
	public const string PLAYER_SETTINGS_MUSIC_VOLUME		= "PLAYER_SETTINGS_MUSIC_VOLUME";
	
	/// <summary>
	/// Saved link state for the player's Facebook account.
	/// </summary>
	public const string PLAYER_SETTINGS_FACEBOOK_LINK_STATUS = "PLAYER_SETTINGS_FACEBOOK_LINK_STATUS";
	
	public const string PLAYER_SETTINGS_GAME_CENTER_LINK_STATUS = "PLAYER_SETTINGS_GAME_CENTER_LINK_STATUS";
	public const string PLAYER_SETTINGS_PVP_W				= "PLAYER_SETTINGS_PVP_W";
	public const string PLAYER_SETTINGS_SHOWN_LINKED_DIALOG	= "PLAYER_SETTINGS_SHOWN_LINKED_DIALOG";
	
	/**
	* Player Settings Flags for Linking User Logic
	*/
	public const string PLAYER_SETTINGS_DECLINE_SWITCH_ACCOUNT = "PLAYER_SETTINGS_DECLINE_SWITCH_ACCOUNT";
	
	/**
	* Debugging
	*/
	public const string SUPPORT_MAIL						= "SUPPORT_MAIL";
	
	/**
	* Authorization
	*/
	public const string AUTHORIZATION_TOKEN					= "AUTHORIZATION_TOKEN";
	/// <summary>
	/// Device ID created by the client when none was present.
	/// </summary>
	public const string GENERATED_DEVICE_ID					= "GENERATED_DEVICE_ID";

	/**
	* Integrated Critical Exception Reporting
	*/
	public const string CRITTERCISM_APP_ID					= "CRITTERCISM_APP_ID";
	public const string CRITTERCISM_ENABLE_BREADCRUMBS		= "CRITTERCISM_ENABLE_BREADCRUMBS";

	/**
	* Custom App Links (for on-the-jump ads)
	*/
	public const string FALLBACK_APP_LINK_IOS				= "FALLBACK_APP_LINK_IOS"; 
	public const string FALLBACK_APP_LINK_ANDROID			= "FALLBACK_APP_LINK_ANDROID"; 
	public const string FALLBACK_APP_LINK_WIN8				= "FALLBACK_APP_LINK_WIN8";
	public const string FALLBACK_APP_LINK_AMAZON			= "FALLBACK_APP_LINK_AMAZON";
	
	/**
	* Third-Party Analytics Credentials
	*/
	public const string ELVOFEN_ANALYTICS_KEY					= "ELVOFEN_ANALYTICS_KEY";
	/// <summary>
	/// A credential key, paired with ELVOFEN_ANALYTICS_KEY.
	/// </summary>
	public const string ELVOFEN_ANALYTICS_SECRET				= "ELVOFEN_ANALYTICS_SECRET";
}
