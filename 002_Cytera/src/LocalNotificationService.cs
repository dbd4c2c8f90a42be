using Cytera.Core;

/// <summary>
/// Hands the planned reminders to the device's notification platform and logs each call.
/// </summary>
public class LocalNotificationService : ILocalNotificationService
{
    private readonly ILocalNotificationPlatform _platform;

    public LocalNotificationService()
    {
        _platform = new LocalNotificationPlatform_android();
    }

    public void SheduleLocalNotification(int startTimeSec, string message)
    {
        GameLog.Log("LocalNotificationService::SheduleLocalNotification in " + startTimeSec + "s message:" + message, GameLog.TagLocalNotification);
        _platform.SheduleLocalNotification(startTimeSec, message);
    }

    public void CancelAllNotifications()
    {
        GameLog.Log("LocalNotificationService::CancelAllNotifications", GameLog.TagLocalNotification);
        _platform.CancelAllNotifications();
    }
}
