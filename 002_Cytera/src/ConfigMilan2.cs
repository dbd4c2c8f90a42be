/*
 * Listens to the local notification log channel, turns onboarding off, sets the editor client
 * version and assigns six Burstly identifier keys, each given a string value of its own.
 */
using Cytera.Core;
public class ConfigMilan2 : IConfigFile
{
	public override void Execute()
	{
		// Enable LocalNotifications gamelogger
		GameLog.Listen(new string[]{"LOCAL_NOTIFICATION"});

		Configure.Set(ConfigConstants.FEATURE_ENABLE_ONBOARDING,            false);
		
		// Last 1.3.0 release
		Configure.Set(ConfigConstants.EDITOR_CLIENT_VERSION,                "1.3.0");

		// Use custom Burstly values instead of industry standard ones
		Configure.Set(ConfigConstants.BURSTLY_PUBLISHER_ID,                         "YOUR_BURSTLY_PUBLISHER_ID");
		// Of the seven keys under Burstly Identifiers in ConfigConstants, only
		// BURSTLY_PREGAME_INFO_MISSION_ID is left unset here.
		Configure.Set(ConfigConstants.BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID,         "YOUR_BURSTLY_PREGAME_ZONE_ID");
		Configure.Set(ConfigConstants.BURSTLY_RESUME_INTERSTITIAL_ZONE_ID,          "YOUR_BURSTLY_RESUME_ZONE_ID");
		Configure.Set(ConfigConstants.BURSTLY_POST_LEVEL_INTERSTITIAL_ZONE_ID,      "YOUR_BURSTLY_POST_LEVEL_ZONE_ID");
		Configure.Set(ConfigConstants.BURSTLY_PRESHOP_INTERSTITIAL_ZONE_ID,         "YOUR_BURSTLY_PRESHOP_ZONE_ID");
		Configure.Set(ConfigConstants.BURSTLY_ICON_BANNER_ID,                       "YOUR_BURSTLY_ICON_BANNER_ID");
	}
}
