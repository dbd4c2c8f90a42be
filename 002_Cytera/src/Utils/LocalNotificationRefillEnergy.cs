using System;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// One reminder at the time the player's energy is full again; nothing while it is full.
    /// </summary>
    public class LocalNotificationRefillEnergy : LocalNotificationBaseMessage
    {
        public static string NODE_NAME = "LNRefillEnergy";

        public LocalNotificationRefillEnergy(Dictionary<string, object> dict) : base(dict)
        {
        }

        public override string GetNodeName()
        {
            return NODE_NAME;
        }

        public override List<LocalNotificationMessage> GetMessage(double fromTime, double toTime, int timePeriodHours)
        {
            EnergyManager energy = GameManager.Player.EnergyManager();
            if (energy.FullyCharged)
            {
                return null;
            }

            // The next point comes after NextRechargeMillis, each further one a full period later.
            long msToFull = energy.NextRechargeMillis() + (energy.FullRechargeAmount - 1) * energy.UPDATE_FREQUENCY;
            double currTime = Math.Round((DateTime.Now - new DateTime(1970, 1, 1)).TotalMinutes);
            double timeToNotification = currTime + msToFull / (double)(LocalNotificationManager.MSEC_PER_SEC * LocalNotificationManager.SEC_PER_MIN);
            if (timeToNotification >= fromTime && timeToNotification < toTime)
            {
                return GetNotificationListWithMessage(GetMessageForPeriod(0), timeToNotification);
            }
            return null;
        }
    }
}
