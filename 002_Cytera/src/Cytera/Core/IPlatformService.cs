using System;

namespace Cytera.Core
{
    /// <summary>
    /// The device and store the game runs on: versions, locale, account restrictions, a key-value
    /// safe, mail and native dialogs.
    /// </summary>
    public interface IPlatformService
    {
        string GetVersion();
        string GetBuildVersion();
        string GetRegion();
        string GetLocale();
        string GetPreferredLanguage();
        bool IsAmazonClient();
        bool IsRestrictedAccount();
        void SetToSafe(string key, string value);
        string GetFromSafe(string key);
        void DeleteFromSafe(string key);
        void ShowNativeDialog(string title, string body, string leftButton, string rightButton, Action<bool> dialogDelegate);
        void NativeDialogCallback(string message);
    }
}
