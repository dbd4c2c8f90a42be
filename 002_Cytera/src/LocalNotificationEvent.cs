/*
 * Notification source for news items, configured from the LNEvent node with only active, priority
 * and silent. GetMessage walks every news prototype from the data manager and adds a notification
 * for each begin or end minute time inside [fromTime, toTime), so one item can yield two entries.
 * Unlike the period-based sources it keeps no state between calls and ignores timePeriodHours.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;

public class LocalNotificationEvent : ILocalNotification
{
    private bool _active;
    /// <summary>
    /// Default 1 is always replaced by the config value, or 0 when it is missing.
    /// </summary>
    private int _priority = 1;
    private bool _silentTime;

    public static string NODE_NAME = "LNEvent";

    public LocalNotificationEvent(Dictionary<string, object> dict)
    {
        GameLog.Log("LocalNotificationEvent", "LOCAL_NOTIFICATION");
        _active = Utils.MiniJSONUtils.GetBoolVal(LocalNotificationManager.GetObjectFromNode(dict, NODE_NAME, "active"), false);
        _priority = Utils.MiniJSONUtils.GetIntVal(LocalNotificationManager.GetObjectFromNode(dict, NODE_NAME, "priority"), 0);
        _silentTime = Utils.MiniJSONUtils.GetBoolVal(LocalNotificationManager.GetObjectFromNode(dict, NODE_NAME, "silent"), false);
    }

    public int GetPriority()
    {
        return _priority;
    }

    public bool IsActive()
    {
        return _active;
    }

    public bool SupportRecursive()
    {
        return false;
    }
    public virtual bool IsSilent()
    {
        return _silentTime;
    }

    /// <summary>
    /// Returns null rather than an empty list when no time falls in the window or every resolved
    /// text is empty.
    /// </summary>
    public List<LocalNotificationMessage> GetMessage(double fromTime, double toTime, int timePeriodHours)
    {
        List<NewsPrototype> newsList = GameManager.DataManager.GetNewsItems();
        List<LocalNotificationMessage> messageList = null;
        foreach (NewsPrototype proto in newsList)
        {
            if (HasMessageForTime(fromTime, toTime, proto.beginTimeMins))
            {
                // Text keys are resolved through the text manager; an empty result is skipped by
                // the helper.
                string message = GameManager.TextManager.GetText(proto.beginMessage, true);
                AddMessageToNotificationList(ref messageList, message, proto.beginTimeMins);
            }
            if (HasMessageForTime(fromTime, toTime, proto.endTimeMins))
            {
                string message = GameManager.TextManager.GetText(proto.endMessage, true);
                AddMessageToNotificationList(ref messageList, message, proto.endTimeMins);
            }
        }


        return messageList;
    }

    /// <summary>
    /// Lower bound inclusive, upper exclusive, so two adjacent windows never both take the same
    /// time.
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
    /// Creates the list lazily through the ref parameter; empty texts are skipped without creating
    /// it.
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
