using System.Collections.Generic;

/// <summary>
/// One group of reminders the LocalNotificationManager plans, in priority order, period by period.
/// </summary>
public interface ILocalNotification
{
    int GetPriority();
    bool IsActive();
    bool IsSilent();
    List<LocalNotificationMessage> GetMessage(double fromTime, double toTime, int timePeriodHours);
}
