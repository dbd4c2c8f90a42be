using Cytera.Core;

/// <summary>
/// Sent after the top HUD has refreshed its numbers.
/// </summary>
public class HUDUpdatedEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<HUDUpdatedEvent>)obj).handler(this);
    }
}
