using Cytera.Core;

/// <summary>
/// Sent when something the notification markers show (new items, PVP, messages) has changed.
/// </summary>
public class NotifUpdatedEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<NotifUpdatedEvent>)obj).handler(this);
    }
}
