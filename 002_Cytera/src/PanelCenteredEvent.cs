using Cytera.Core;

/// <summary>
/// Sent when the mission world grid settles on a panel, with that panel's index.
/// </summary>
public class PanelCenteredEvent : BaseEvent
{
    public PanelCenteredEvent(int index)
    {
        Index = index;
    }

    public int Index { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<PanelCenteredEvent>)obj).handler(this);
    }
}
