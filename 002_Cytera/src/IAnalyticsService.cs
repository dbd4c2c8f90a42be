using System.Collections.Generic;

/// <summary>
/// Where GameAnalytics sends its events.
/// </summary>
public interface IAnalyticsService
{
    void LogGameAction(Dictionary<string, object> analyticsEvent);
    void LogMoneyAction(Dictionary<string, object> analyticsEvent);
    void LogEventWithContext(string analyticsEvent, Dictionary<string, object> context);
}
