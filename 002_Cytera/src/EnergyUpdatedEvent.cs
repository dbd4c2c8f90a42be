using Cytera.Core;

/// <summary>
/// Sent when the player's energy or its maximum changes; Delta is the requested change (0 when only
/// the maximum moved).
/// </summary>
public class EnergyUpdatedEvent : BaseEvent
{
    public EnergyUpdatedEvent(int delta)
    {
        Delta = delta;
    }

    public int Delta { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<EnergyUpdatedEvent>)obj).handler(this);
    }
}
