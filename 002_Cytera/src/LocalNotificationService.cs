using System.Collections.Generic;
using Cytera.Core;

/// <summary>
/// Hands the planned reminders to the device's notification platform. Off the device the platform
/// does nothing, so this service also keeps what is scheduled (a cancel clears it) and logs each call.
/// </summary>
public class LocalNotificationService : ILocalNotificationService
{
    private readonly ILocalNotificationPlatform _platform;
    private readonly List<KeyValuePair<int, string>> _scheduled = new List<KeyValuePair<int, string>>();

    public LocalNotificationService()
    {
        _platform = new LocalNotificationPlatform_android();
    }

    /// <summary>
    /// The reminders scheduled since the last cancel: the delay in seconds and the message.
    /// </summary>
    public List<KeyValuePair<int, string>> Scheduled
    {
        get { return _scheduled; }
    }

    public void SheduleLocalNotification(int startTimeSec, string message)
    {
        GameLog.Log("LocalNotificationService::SheduleLocalNotification in " + startTimeSec + "s message:" + message, GameLog.TagDefault);
        _scheduled.Add(new KeyValuePair<int, string>(startTimeSec, message));
        _platform.SheduleLocalNotification(startTimeSec, message);
    }

    public void CancelAllNotifications()
    {
        GameLog.Log("LocalNotificationService::CancelAllNotifications, " + _scheduled.Count + " cancelled", GameLog.TagDefault);
        _scheduled.Clear();
        _platform.CancelAllNotifications();
    }
}
