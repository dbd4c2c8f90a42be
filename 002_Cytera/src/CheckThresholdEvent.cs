using Cytera.Core;

/// <summary>
/// Sent once per frame after the inventory changed, so the HUD can check the card and part limits.
/// </summary>
public class CheckThresholdEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<CheckThresholdEvent>)obj).handler(this);
    }
}
