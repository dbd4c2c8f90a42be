/*
 * Schedules at most one notification, at the minute the player's PVP shield is due to run out, and
 * only when that minute lies in the asked window.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// One reminder at the time the player's PVP shield runs out; nothing without a shield.
    /// </summary>
    public class LocalNotificationShield : LocalNotificationBaseMessage
    {
        public static string NODE_NAME = "LNShield";

        public LocalNotificationShield(Dictionary<string, object> dict) : base(dict)
        {
        }

        public override string GetNodeName()
        {
            return NODE_NAME;
        }

        public override List<LocalNotificationMessage> GetMessage(double fromTime, double toTime, int timePeriodHours)
        {
            int secondsLeft = GameManager.Player.PVPManager().ShieldsRemaining();
            if (secondsLeft <= 0)
            {
                return null;
            }

            // Minutes since 1970 by local clock, rounded to a whole minute.
            double currTime = Math.Round((DateTime.Now - new DateTime(1970, 1, 1)).TotalMinutes);
            double timeToNotification = currTime + secondsLeft / (double)LocalNotificationManager.SEC_PER_MIN;
            // The window is half-open: 90 seconds left at minute 1000 gives 1001.5, kept only if
            // fromTime <= 1001.5 < toTime.
            if (timeToNotification >= fromTime && timeToNotification < toTime)
            {
                return GetNotificationListWithMessage(GetMessageForPeriod(0), timeToNotification);
            }
            return null;
        }
    }
}
