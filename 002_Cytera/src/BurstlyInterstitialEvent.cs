using Cytera.Core;

/// <summary>
/// Queued just before an interstitial ad is requested.
/// </summary>
public class BurstlyInterstitialEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<BurstlyInterstitialEvent>)obj).handler(this);
    }
}
