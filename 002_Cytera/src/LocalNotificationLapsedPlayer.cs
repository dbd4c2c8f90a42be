/*
 * Lapsed player notification source reading the LNLapsedPlayer node. It follows the base period,
 * text and inRow logic but counts from install time in minutes plus one instead of from the
 * current time.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;

public class LocalNotificationLapsedPlayer : LocalNotificationBaseMessage
{
    public static string NODE_NAME = "LNLapsedPlayer";
    public override string GetNodeName()
    {
        return NODE_NAME;
    }

    public LocalNotificationLapsedPlayer(Dictionary<string, object> dict) : base(dict)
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

        double firstStartTime = NetworkUtils.Instance.InstallTime / 1000 / 60;
        // Shifts every candidate one minute past the install-based time.
        firstStartTime++;

        // Example: install minute M, period [3] and timePeriodHours 24 give M + 1 + 4320.
        for (int index = 0; index < _periodToPromoteList.Count; index++)
        {
            double timeToNotification = firstStartTime + _periodToPromoteList[index] * timePeriodHours * 60;
            if (timeToNotification >= fromTime && timeToNotification < toTime)
            {
                string message = GetMessageForPeriod(index);
                _previousPlaned = !String.IsNullOrEmpty(message);
                return GetNotificationListWithMessage(message, timeToNotification);
            }
        }
        return null;
    }

    /// <summary>
    /// Converts a millisecond timestamp since 1970 to a DateTime, rounding to whole seconds, and
    /// logs it. Example: 90,600 ms rounds to 91 s, giving 00:01:31 on 1 January 1970.
    /// </summary>
    private DateTime JavaTimeStampToDateTime(double javaTimeStamp)
    {
        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        double jt = Math.Round(javaTimeStamp / 1000.0); // Java timestamp is millisecounds past epoch
        dateTime = dateTime.AddSeconds(jt);
        GameLog.Log("JavaTimeStampToDateTime:" + dateTime.ToString() + " sec:" + LocalNotificationManager.convertToString(jt / 60.0), "LOCAL_NOTIFICATION");
        return dateTime;
    }

}
