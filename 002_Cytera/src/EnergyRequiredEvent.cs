using Cytera.Core;

/// <summary>
/// Sent when the player lacks the energy for an action; OnComplete is called once the energy
/// dialog is cleared.
/// </summary>
public class EnergyRequiredEvent : BaseEvent
{
    public EnergyRequiredEvent(OnCompleteDelegate onComplete)
    {
        OnComplete = onComplete;
    }

    public OnCompleteDelegate OnComplete { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<EnergyRequiredEvent>)obj).handler(this);
    }
}
