/*
 * League notification source reading only its texts from the LNLeague node. GetMessage ignores the
 * period list and inRow; it derives four times from the PVP season end, three, two and one periods
 * before it and two periods after it, and adds each that lies in [fromTime, toTime). Text groups
 * 3, 2, 1 and 0 belong to those times in that order, so the config needs at least four groups for
 * every time to have text.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;

public class LocalNotificationLeague : LocalNotificationBaseMessage
{
    public static string NODE_NAME = "LNLeague";
    public override string GetNodeName()
    {
        return NODE_NAME;
    }

    public LocalNotificationLeague(Dictionary<string, object> dict) : base(dict)
    {
        GameLog.Log("LocalNotificationLeague", "LOCAL_NOTIFICATION");
    }

    public override List<LocalNotificationMessage> GetMessage(double fromTime, double toTime, int timePeriodHours)
    {
        GameLog.Log("LocalNotificationLeague - GetMessage", "LOCAL_NOTIFICATION");

        long seasonEndTime = GameManager.Player.PVPManager().GetSeasonEndTime(); // time in millisec
        // Season end converted from milliseconds to minutes. Example: with timePeriodHours 24 and
        // season end at minute S, the candidates are S - 4320, S - 2880, S - 1440 and S + 2880.
        double seasonEndTimeInMins = seasonEndTime / 1000 / 60;
        List<LocalNotificationMessage> messageList = null;

        double timeToNotification = seasonEndTimeInMins - (3 * timePeriodHours * 60);
        GameLog.Log(" timeToNotification3:" + LocalNotificationManager.convertToString(timeToNotification), "LOCAL_NOTIFICATION");
        if (HasMessageForTime(fromTime, toTime, timeToNotification))
        {
            // A group is only read when its time is inside the window, so a missing group matters
            // only then.
            string message = GetRandomTextForIndex(3);
            AddMessageToNotificationList(ref messageList, message, timeToNotification);
        }
        timeToNotification = seasonEndTimeInMins - (2 * timePeriodHours * 60);
        GameLog.Log(" timeToNotification2:" + LocalNotificationManager.convertToString(timeToNotification), "LOCAL_NOTIFICATION");
        if (HasMessageForTime(fromTime, toTime, timeToNotification))
        {
            string message = GetRandomTextForIndex(2);
            AddMessageToNotificationList(ref messageList, message, timeToNotification);
        }
        timeToNotification = seasonEndTimeInMins - (1 * timePeriodHours * 60);
        GameLog.Log(" timeToNotification1:" + LocalNotificationManager.convertToString(timeToNotification), "LOCAL_NOTIFICATION");
        if (HasMessageForTime(fromTime, toTime, timeToNotification))
        {
            string message = GetRandomTextForIndex(1);
            AddMessageToNotificationList(ref messageList, message, timeToNotification);
        }
        // the last notification is special. it's 2 days after league end. 
        timeToNotification = seasonEndTimeInMins + (2 * timePeriodHours * 60);
        GameLog.Log(" timeToNotification:" + LocalNotificationManager.convertToString(timeToNotification), "LOCAL_NOTIFICATION");
        if (HasMessageForTime(fromTime, toTime, timeToNotification))
        {
            string message = GetRandomTextForIndex(0);
            AddMessageToNotificationList(ref messageList, message, timeToNotification);
        }
        return messageList;
    }

    /// <summary>
    /// Lower bound inclusive, upper exclusive, so adjacent windows never both take the same time.
    /// </summary>
    private bool HasMessageForTime(double fromTime, double toTime, double timeToNotification)
    {
        if (timeToNotification >= fromTime && timeToNotification < toTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Creates the list lazily; the caller gets null when nothing matched or every text was empty.
    /// </summary>
    private void AddMessageToNotificationList(ref List<LocalNotificationMessage> messageList, string message, double timeToNotification)
    {
        if (!String.IsNullOrEmpty(message))
        {
            if (messageList == null)
            {
                messageList = new List<LocalNotificationMessage>();
            }
            LocalNotificationMessage notification = new LocalNotificationMessage();
            notification.message = message;
            notification.time = timeToNotification;
            messageList.Add(notification);
        }
    }

}
