/*
 * Implements the analytics and service interfaces by writing each event to GameLog under the
 * "INTEGRATION" category instead of forwarding it anywhere; it keeps no state.
 */
using System.Collections.Generic;
using Cytera.Core;
using Utils.MiniJSON;

public class ConsoleAnalyticsService : IAnalyticsService, IService
{
	public void LogEvent(string value)
	{
		// LogEvent writes a header line first, then the value indented by three spaces.
		GameLog.Log("ConsoleAnalytics::LogEvent", "INTEGRATION");
		GameLog.Log("   " + value, "INTEGRATION");
	}

	public void LogGameAction(Dictionary<string, object> analyticsEvent)
	{
		GameLog.Log("ConsoleAnalyticsService::LogGameAction - " + Json.Serialize(analyticsEvent), "INTEGRATION");
	}

	public void LogMoneyAction(Dictionary<string, object> analyticsEvent)
	{
		GameLog.Log("ConsoleAnalyticsService::LogMoneyAction - " + analyticsEvent, "INTEGRATION");
	}

	public void LogEventWithContext(string analyticsEvent, Dictionary<string, object> context)
	{
		GameLog.Log("ConsoleAnalyticsService::LogEventWithContext - " + analyticsEvent + " context:" + context, "INTEGRATION");
	}
}
