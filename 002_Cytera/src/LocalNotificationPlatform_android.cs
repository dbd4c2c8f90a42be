/*
 * Forwards notification scheduling and cancellation to the static Java LocalNotificationWrapper
 * class under the configured Android bundle id. The plugin is created only when running on
 * Android, so on other platforms both calls do nothing.
 */
using UnityEngine;

using Cytera.Core;

/// <summary>
/// Android specific class responsible for sending commands to java plugin
/// </summary>
public class LocalNotificationPlatform_android : ILocalNotificationPlatform
{
    /// <summary>
    /// Static, so every instance shares the class handle set by the most recent constructor that
    /// ran on Android.
    /// </summary>
    static AndroidJavaObject _plugin = null;

    public LocalNotificationPlatform_android()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            string bundleId = Configure.GetString("ANDROID_BUNDLE_ID", null);
            _plugin = new AndroidJavaClass(bundleId + ".LocalNotificationWrapper");
        }               
    }

    public void SheduleLocalNotification(int startTimeSec, string message)
    {
        GameLog.Log("LocalNotificationPlatform_android:" + startTimeSec + " message:" + message, "INTEGRATION");
        if (_plugin != null)
        {
            // Arguments are passed positionally to the Java static method, start time in seconds
            // first, then the text.
            _plugin.CallStatic("LocalNotificationWrapper_sheduleLocalNotification", new object[] { startTimeSec, message });
        }
    }

    public void CancelAllNotifications()
    {
        if (_plugin != null)
        {
            _plugin.CallStatic("LocalNotificationWrapper_cancelAllLocalNotification");
        }
    }
}
