/// <summary>
/// Schedules reminders on the device; startTimeSec is the delay from now in seconds.
/// </summary>
public interface ILocalNotificationService
{
    void SheduleLocalNotification(int startTimeSec, string message);
    void CancelAllNotifications();
}
