using Cytera.Core;

/// <summary>
/// The battle or revenge history changed; history views redraw.
/// </summary>
public class PVPHistoryUpdatedEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<PVPHistoryUpdatedEvent>)obj).handler(this);
    }
}
