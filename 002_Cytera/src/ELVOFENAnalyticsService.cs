using System.Collections.Generic;
using Cytera.Core;

/// <summary>
/// Passes each call through unchanged to the shared ELVOFENAnalytics instance, with no buffering or
/// filtering here.
/// </summary>
public class ELVOFENAnalyticsService : IAnalyticsService, IService
{
	public void LogEvent(string analyticsEvent)
	{
		Cytera.ELVOFENAnalytics.ELVOFENAnalytics.SharedAnalytics.LogEvent(analyticsEvent);
	}

	public void LogGameAction(Dictionary<string, object> analyticsEvent)
	{
		Cytera.ELVOFENAnalytics.ELVOFENAnalytics.SharedAnalytics.LogGameAction(analyticsEvent);
	}

	public void LogMoneyAction(Dictionary<string, object> analyticsEvent)
	{
		Cytera.ELVOFENAnalytics.ELVOFENAnalytics.SharedAnalytics.LogMoneyAction(analyticsEvent);
	}

	public void LogEventWithContext(string analyticsEvent, Dictionary<string, object> context)
	{
		// The library method is named LogAnalyticsEventWithContext, unlike this interface method.
		Cytera.ELVOFENAnalytics.ELVOFENAnalytics.SharedAnalytics.LogAnalyticsEventWithContext(analyticsEvent, context);
	}
}
