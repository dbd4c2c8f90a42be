using System;
using Cytera.Core;

namespace Cytera.Core
{
	/// <summary>
	/// Null platform service. Used as a "stub" during Editor play, used to stub methods to make sure that we don't get exceptions
	/// thrown if we run a method without the proper platform code/native dependency.
	/// </summary>
	public class NullPlatformService : IPlatformService
	{
		public NullPlatformService()
		{
		}
	
		public string GetVersion()
		{
			GameLog.Log("NullPlatformService::GetVersion:", "INTEGRATION");
		    // Fixed values stand in for the device so editor play gets plausible answers.
		    return "1.0.0";
		}
		
		/// <summary>
		/// Returns the OS/device build version.  What this indicates is specific to the OS/devce, but hopefully
		/// you can gain an insight into which exact build of the OS/app you are using to help identify
		/// specific issues reported by testers.
		/// </summary>
		public string GetBuildVersion()
		{
			GameLog.Log("NullPlatformService::GetBuildVersion:", "INTEGRATION");
		    return "0";
		}

		public string GetRegion()
		{
			GameLog.Log("NullPlatformService::GetRegion:", "INTEGRATION");
			return "US";
		}
		
		public string GetLocale()
		{
			GameLog.Log("NullPlatformService::GetLocale:", "INTEGRATION");
			// Locale uses the underscore form, while region and language come back separately as
			// "US" and "en".
			return "en_US";
		}
		
		public string GetPreferredLanguage()
		{
			GameLog.Log("NullPlatformService::GetPreferredLanguage:", "INTEGRATION");
		    return "en";
		}
		
		public void RegisterUrbanAirship ()
		{
			GameLog.Log("NullPlatformService::RegisterUrbanAirship", "INTEGRATION");
		}

		public string GetUAToken()
		{
			GameLog.Log("NullPlatformService::GetUAToken:", "INTEGRATION");
		    // Empty token, since no registration ever happens.
		    return string.Empty;
		}

		public bool IsAmazonClient()
		{
			GameLog.Log("NullPlatformService::IsAmazonClient", "INTEGRATION");
		    // Always false, so platform-specific branches for that store are skipped.
		    return false;
		}
		
		/// <summary>
		/// Returns true if social networking is currently disabled/restricted on this device.
		/// </summary>
		public bool IsRestrictedAccount()
		{

			GameLog.Log("NullPlatformService::IsRestrictedAccount:", "INTEGRATION");
		    return false;
		}
		
		/// <summary>
		/// Checks if Remote Notification service is enabled on the device
		/// </summary>
		/// <returns>true if enabled, false otherwise</returns>
		public bool IsNotificationEnabled()
		{
			GameLog.Log("NullPlatformService::IsNotificationEnabled", "INTEGRATION");
		    // Always false, so callers treat remote notifications as off.
		    return false;
		}

		/// <summary>
		/// Stores the value to safe.
		/// </summary>
		public void SetToSafe (string key, string value)
		{
			// Nothing is stored. Key and value appear in plain text in the log.
			GameLog.Log("NullPlatformService::SetToSafe:" + key + " value:" + value, "INTEGRATION");
		}

		/// <summary>Retrieves the value for the given key from safe.</summary>
		/// <returns>The value for the key from safe if given, otherwise null.</returns>
		/// <param name="key">Key. </param>
		public string GetFromSafe(string key)
		{
			GameLog.Log("NullPlatformService::GetFromSafe:" + key, "INTEGRATION");
			// Nothing is stored, so there is never a value to return.
			return null;
		}
		
		public void DeleteFromSafe(string key)
		{
			// Nothing is stored, so there is nothing to delete.
			GameLog.Log("NullPlatformService::DeleteFromSafe:" + key, "INTEGRATION");
		}

		/// <summary>
		/// Send an email from the device
		/// </summary>
		/// <param name="mailRecipient">Mail receipient.</param>
		/// <param name="mailSubject">Mail subject.</param>
		/// <param name="mailBody">Mail body.</param>
		public void SendEmail(string mailRecipient, string mailSubject, string mailBody)
		{
			GameLog.Log("SendEmail:" + mailRecipient + "mailSubject:" + mailSubject + " mailBody:" + mailBody, "INTEGRATION");
		}
		
		/// <summary>
		/// Display a native (ios-style) dialog
		/// @param title The dialog title
		/// @param message The dialog body
		/// @param leftButton The left button label
		/// @param rightButton The right button label
		/// @param dialogDelegate The delegate action to call after a button has been clicked
		/// </summary>
		public void ShowNativeDialog(string title, string body, string leftButton, string rightButton, Action<bool> dialogDelegate)
		{
			// dialogDelegate is never invoked, so a caller waiting for a button choice never gets
			// one.
			GameLog.Log("ShowNativeDialog:" + title + " body:" + body, "INTEGRATION");
		}
		
		public void NativeDialogCallback(string message)
		{
			GameLog.Log("ShowNativeDialog:" + message, "INTEGRATION");
		}
	}
}
