/*
 * Local-notification stub that schedules nothing and only logs.
 */
using UnityEngine;
using System;

using Cytera.Core;


namespace Cytera.Core
{
	public class NullLocalNotificationService : ILocalNotificationService
	{
		public NullLocalNotificationService()
		{
			
		}
		
		public void SheduleLocalNotification(int startTimeSec, string message)
		{
			// The log shows the local time the notification would fire, now plus startTimeSec; 90
			// gives a time 90 seconds after the call.
			DateTime time = DateTime.Now;
			time = time.AddSeconds(startTimeSec);
			GameLog.Log("NullLocalNotificationService::SheduleLocalNotification:" + time.ToString() + " message:" + message,"DEFAULT");
		}
		
		public void CancelAllNotifications()
		{
			GameLog.Log("NullLocalNotificationService::CancelAllNotifications","DEFAULT");
		}

	}
}
