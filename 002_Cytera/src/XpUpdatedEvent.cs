using Cytera.Core;

/// <summary>
/// Sent when the player's XP changes.
/// </summary>
public class XpUpdatedEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<XpUpdatedEvent>)obj).handler(this);
    }
}
