/*
 * Daily mission notification source reading the LNDailyMission node. It keeps the base period and
 * inRow logic, but counts times from install time instead of now and picks the text group by the
 * weekday of the notification time, Monday 0 through Sunday 6.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;

public class LocalNotificationDailyMission : LocalNotificationBaseMessage
{
    public static string NODE_NAME = "LNDailyMission";
    public override string GetNodeName()
    {
        return NODE_NAME;
    }

    public LocalNotificationDailyMission(Dictionary<string, object> dict) : base(dict)
    {
    }

    public override List<LocalNotificationMessage> GetMessage(double fromTime, double toTime, int timePeriodHours)
    {
        if (!_inRow)
        {
            if (_previousPlaned)
            {
                _previousPlaned = false;

                return null;
            }
        }

        // Install time converted from milliseconds to minutes, to match the scale of fromTime and
        // toTime.
        double firstStartTime = NetworkUtils.Instance.InstallTime / 1000 / 60;
        for (int index = 0; index < _periodToPromoteList.Count; index++)
        {
            double timeToNotification = firstStartTime + _periodToPromoteList[index] * timePeriodHours * 60;
            if (timeToNotification >= fromTime && timeToNotification < toTime)
            {
                string message = GetMessageForDayOfWeek(timeToNotification);
                _previousPlaned = !String.IsNullOrEmpty(message);
                return GetNotificationListWithMessage(message, timeToNotification);
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds a date from the minute count since 1970 and takes its weekday; at or after the
    /// manager's maximum allowed hour the following day is used instead. Example: Tuesday 23:00
    /// with a maximum of 22 picks Wednesday, group 2.
    /// </summary>
    private string GetMessageForDayOfWeek(double timeToNotification)
    {
        DateTime time = new DateTime(1970, 1, 1);
        time = time.Date.AddMinutes(timeToNotification);
        DayOfWeek dayOfWeek = time.DayOfWeek;
        int timeOfDay = time.Hour;
        if (timeOfDay >= GameManager.LocalNotificationmanager.GetMaxAllowedHours())
        {
            // DayOfWeek runs Sunday 0 to Saturday 6, so the modulo turns Saturday into Sunday.
            dayOfWeek = (DayOfWeek)(((int)dayOfWeek + 1) % 7);
        }
        // Remaps so Monday is group 0 and Sunday group 6; when fewer groups are configured than
        // the index needs, the text is empty and nothing is planned.
        int listIndex = 0;
        switch (dayOfWeek)
        {
            case DayOfWeek.Monday:
                listIndex = 0;
                break;
            case DayOfWeek.Tuesday:
                listIndex = 1;
                break;
            case DayOfWeek.Wednesday:
                listIndex = 2;
                break;
            case DayOfWeek.Thursday:
                listIndex = 3;
                break;
            case DayOfWeek.Friday:
                listIndex = 4;
                break;
            case DayOfWeek.Saturday:
                listIndex = 5;
                break;
            case DayOfWeek.Sunday:
                listIndex = 6;
                break;
        }
        if (_lockTextList.Count > listIndex)
        {
            return GetRandomTextForIndex(listIndex);
        }
        else
        {
			return String.Empty;
        }
    }
}
