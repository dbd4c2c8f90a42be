using Cytera.Core;

/// <summary>
/// Sent when the device's back button is pressed. The first listener that returns true handles it.
/// </summary>
public class BackButtonEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<BackButtonEvent>)obj).handler(this);
    }
}
