/*
 * Base notification source configured from the JSON node named by GetNodeName, with active, inRow,
 * priority, silent, period and lock text settings. GetMessage turns each period into a minute time
 * counted from now, returns a one-item list for the first time inside the requested window, and
 * picks a random text key from the matching text group. Subclasses override GetNodeName to read
 * their own node and reuse GetMessageForPeriod, GetRandomTextForIndex and
 * GetNotificationListWithMessage. GetNodeName is called from this constructor, so an override runs
 * before the subclass constructor body and must depend only on static data.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;


public class LocalNotificationBaseMessage : ILocalNotification
{
    protected bool _active;
    /// <summary>
    /// When false, a call after one that planned a notification returns null and clears the flag,
    /// so notifications are not produced on back-to-back calls.
    /// </summary>
    protected bool _inRow;
    /// <summary>
    /// Default 3 is always overwritten by the constructor, which falls back to 0 when priority is
    /// missing.
    /// </summary>
    protected int _priority = 3;
    /// <summary>
    /// Set when the last GetMessage planned a non-empty text; read and reset by the inRow check.
    /// </summary>
    protected bool _previousPlaned;
    protected bool _silentTime;
    protected System.Random _random = new System.Random();
    /// <summary>
    /// Offsets, in units of timePeriodHours, after the reference time at which a notification may
    /// fire.
    /// </summary>
    protected List<int> _periodToPromoteList;
    /// <summary>
    /// One list of text keys per period; each inner list comes from one comma-separated config
    /// string.
    /// </summary>
    protected List<List<string>> _lockTextList = new List<List<string>>();
    private const string ITEM_DELIMETER = ",";

    private static string NODE_NAME = "LNBaseMessage";

    public LocalNotificationBaseMessage(Dictionary<string, object> dict)
    {
        _active = Utils.MiniJSONUtils.GetBoolVal(LocalNotificationManager.GetObjectFromNode(dict, GetNodeName(), "active"), false);
        _inRow = Utils.MiniJSONUtils.GetBoolVal(LocalNotificationManager.GetObjectFromNode(dict, GetNodeName(), "inRow"), false);
        _priority = Utils.MiniJSONUtils.GetIntVal(LocalNotificationManager.GetObjectFromNode(dict, GetNodeName(), "priority"), 0);
        _silentTime = Utils.MiniJSONUtils.GetBoolVal(LocalNotificationManager.GetObjectFromNode(dict, GetNodeName(), "silent"), false);
        _periodToPromoteList = Utils.MiniJSONUtils.GetIntListVal(LocalNotificationManager.GetObjectFromNode(dict, GetNodeName(), "period"));

        // Kids texts are tried first when the age gate allows kids pushes; the regular lockText
        // list is read only if that produced no groups.
        if(GameManager.AgeGateManager.IsPushKidsAllowed())
        {
            List<string> lockTextKidsList = Utils.MiniJSONUtils.GetStringListVal(LocalNotificationManager.GetObjectFromNode(dict, GetNodeName(), "lockTextKids"));
            ParseTextLists(lockTextKidsList);
        }

        if(_lockTextList.Count == 0)
        {
            List<string> lockTextList = Utils.MiniJSONUtils.GetStringListVal(LocalNotificationManager.GetObjectFromNode(dict, GetNodeName(), "lockText"));
            ParseTextLists(lockTextList);
        }
    }

    public virtual int GetPriority()
    {
        return _priority;
    }
    public virtual bool IsActive()
    {
        return _active;
    }

    public virtual bool SupportRecursive()
    {
        return false;
    }

    public virtual bool IsSilent()
    {
        return _silentTime;
    }

    public virtual string GetNodeName()
    {
        return NODE_NAME;
    }

    /// <summary>
    /// Example: with period [1, 3], timePeriodHours 24 and current minute N, the candidates are N +
    /// 1440 and N + 4320; the first one inside [fromTime, toTime) wins, so at most one notification
    /// is returned per call.
    /// </summary>
    public virtual List<LocalNotificationMessage> GetMessage(double fromTime, double toTime, int timePeriodHours)
    {
        if (!_inRow)
        {
            if (_previousPlaned)
            {
                _previousPlaned = false;

                return null;
            }
        }
        // Current time as whole minutes since 1970 taken from DateTime.Now; fromTime and toTime
        // must use the same minute scale.
        double currTime = Math.Round((DateTime.Now - new DateTime(1970, 1, 1)).TotalMinutes);
        for (int index = 0; index < _periodToPromoteList.Count; index++)
        {
            double timeToNotification = currTime + _periodToPromoteList[index] * timePeriodHours * 60;
            if (timeToNotification >= fromTime && timeToNotification < toTime)
            {
                string message = GetMessageForPeriod(index);
                // An empty text still ends the search, but plans nothing, and the helper below
                // returns null for it.
                _previousPlaned = !String.IsNullOrEmpty(message);
                return GetNotificationListWithMessage(message, timeToNotification);
            }
        }
        return null;
    }

    protected List<LocalNotificationMessage> GetNotificationListWithMessage(string message, double timeToNotification)
    {
        if (!String.IsNullOrEmpty(message))
        {
            List<LocalNotificationMessage> messageList = new List<LocalNotificationMessage>();
            LocalNotificationMessage notification = new LocalNotificationMessage();
            notification.message = message;
            notification.time = timeToNotification;
            messageList.Add(notification);
            return messageList;
        }
        return null;
    }

    /// <summary>
    /// Clears existing groups first, so a second call replaces the kids groups rather than adding
    /// to them.
    /// </summary>
    private void ParseTextLists(List<string> textList)
    {
        _lockTextList.Clear();
        for (int i = 0; i < textList.Count; i++)
        {
            List<string> subItems = ParseSubItems(textList[i]);
            _lockTextList.Add(subItems);
        }

        
    }

    /// <summary>
    /// Removes spaces, then splits on commas. Example: "A, B,C" becomes [A, B, C]; a string with no
    /// comma, even an empty one, gives one item.
    /// </summary>
    private List<string> ParseSubItems(string subItemsString)
    {
        subItemsString = subItemsString.Replace(" ", String.Empty);

        List<string> items = new List<string>();
        int delimeterID = subItemsString.IndexOf(ITEM_DELIMETER);
        while (delimeterID != -1)
        {
            items.Add(subItemsString.Substring(0, delimeterID));
            subItemsString = subItemsString.Substring(delimeterID + 1);
            delimeterID = subItemsString.IndexOf(ITEM_DELIMETER);
        }
        items.Add(subItemsString);

        return items;
    }

    /// <summary>
    /// Next's upper bound is exclusive, so any item in the group can be chosen; the key is then
    /// resolved through the text manager.
    /// </summary>
    protected string GetRandomTextForIndex(int index)
    {
        List<string> list = _lockTextList[index];
        int randomTextIndex = _random.Next(0, list.Count);
        string resultText = list[randomTextIndex];
        return GameManager.TextManager.GetText(resultText, true);
    }

    /// <summary>
    /// Periods beyond the configured groups reuse the last group, and with no groups the result is
    /// empty. Example: 2 groups and period index 4 use group 1.
    /// </summary>
    protected string GetMessageForPeriod(int periodIndex)
    {
        if(periodIndex < _lockTextList.Count)
        {
            return GetRandomTextForIndex(periodIndex);
        }
        else
        {
            if (_lockTextList.Count > 0)
            {
                return GetRandomTextForIndex(_lockTextList.Count - 1);
            }
        }
        return String.Empty;
    }
}
