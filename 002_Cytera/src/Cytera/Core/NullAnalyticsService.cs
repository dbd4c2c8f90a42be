/*
 * Analytics stub that sends nothing anywhere: each method only writes its input to the game log
 * under the ANALYTICS channel, serializing dictionaries to JSON text so their contents can be read
 * in the log.
 */
using UnityEngine;
using System.Collections.Generic;

using Cytera.Core;


namespace Cytera.Core
{
	public class NullAnalyticsService : IAnalyticsService
	{
		public NullAnalyticsService ()
		{
		}
		
		public void LogEvent(string analyticsEvent)
		{
			GameLog.Log("AnalyticsNullService::LogEvent - " + analyticsEvent, "ANALYTICS");
		}
		
		/**
		 * See: http://support.kochava.com/sdks-and-sample-apps/sdk-documentation/
		 */
		public void LogGameAction(Dictionary<string, object> analyticsEvent)
		{
			// MiniJSON turns the dictionary into one JSON string, which is only logged.
			GameLog.Log("NullAnalyticsService::LogGameAction - " + Utils.MiniJSON.Json.Serialize(analyticsEvent), "ANALYTICS");
		}
		
		/**
		 * See: http://support.kochava.com/sdks-and-sample-apps/sdk-documentation/
		 */
		public void LogMoneyAction(Dictionary<string, object> analyticsEvent)
		{
			GameLog.Log("NullAnalyticsService::LogMoneyAction - " + Utils.MiniJSON.Json.Serialize(analyticsEvent), "ANALYTICS");
		}
		
		public void LogEventWithContext(string analyticsEvent, Dictionary<string,object> context)
		{
			// The event name and its serialized context dictionary are logged together on one
			// line.
			GameLog.Log("NullAnalyticsService::LogEventWithContext - " + analyticsEvent + " context:" + Utils.MiniJSON.Json.Serialize(context), "ANALYTICS");
		}
	}
}
