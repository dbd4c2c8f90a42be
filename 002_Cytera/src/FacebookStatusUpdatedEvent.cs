using Cytera.Core;

/// <summary>
/// Queued when the social network login state changes; listeners read the new state from the service.
/// </summary>
public class FacebookStatusUpdatedEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<FacebookStatusUpdatedEvent>)obj).handler(this);
    }
}
