using System;
using System.Globalization;
using Cytera.Core;
using UnityEngine;

/// <summary>
/// The platform service of the running device. The safe is kept in PlayerPrefs; a native dialog
/// waits for its answer through NativeDialogCallback ("1" = right button, anything else = left).
/// </summary>
public class PlatformService : IPlatformService
{
    private Action<bool> _dialogDelegate;

    /// <summary>
    /// EDITOR_CLIENT_VERSION overrides the application's own version.
    /// </summary>
    public string GetVersion()
    {
        return Configure.GetString(ConfigConstants.EDITOR_CLIENT_VERSION, Application.version);
    }

    public string GetBuildVersion()
    {
        return SystemInfo.operatingSystem;
    }

    public string GetRegion()
    {
        return RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }

    /// <summary>
    /// Underscore form, e.g. "en_US".
    /// </summary>
    public string GetLocale()
    {
        return CultureInfo.CurrentCulture.Name.Replace('-', '_');
    }

    public string GetPreferredLanguage()
    {
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }

    public bool IsAmazonClient()
    {
        return SystemInfo.deviceModel.StartsWith("Amazon", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// This device has no restricted profiles.
    /// </summary>
    public bool IsRestrictedAccount()
    {
        return false;
    }

    public void SetToSafe(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Null when the key was never stored.
    /// </summary>
    public string GetFromSafe(string key)
    {
        return PlayerPrefs.GetString(key, null);
    }

    public void DeleteFromSafe(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only one dialog waits at a time; a new one replaces the delegate of the previous one.
    /// </summary>
    public void ShowNativeDialog(string title, string body, string leftButton, string rightButton, Action<bool> dialogDelegate)
    {
        GameLog.Log("PlatformService::ShowNativeDialog:" + title + " body:" + body + " buttons:" + leftButton + "|" + rightButton, "INTEGRATION");
        _dialogDelegate = dialogDelegate;
        NativeDialog.Show(title, body, leftButton, rightButton, InfoManager.INFO_MANAGER_OBJECT_NAME);
    }

    public void NativeDialogCallback(string message)
    {
        GameLog.Log("PlatformService::NativeDialogCallback:" + message, "INTEGRATION");
        Action<bool> dialogDelegate = _dialogDelegate;
        _dialogDelegate = null;
        if (dialogDelegate != null)
        {
            dialogDelegate(message == "1");
        }
    }
}
