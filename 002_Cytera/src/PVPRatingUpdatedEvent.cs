using Cytera.Core;

/// <summary>
/// The player's rating (trophies) changed; cached leaderboards go stale.
/// </summary>
public class PVPRatingUpdatedEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<PVPRatingUpdatedEvent>)obj).handler(this);
    }
}
