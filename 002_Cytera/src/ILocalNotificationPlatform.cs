/// <summary>
/// The device side of the local notification service.
/// </summary>
public interface ILocalNotificationPlatform
{
    void SheduleLocalNotification(int startTimeSec, string message);
    void CancelAllNotifications();
}
