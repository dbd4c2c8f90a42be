/// <summary>
/// Event that passes itself to its typed handler package and returns the handler's result.
/// </summary>
public class InAppShopUpdatedEvent : Cytera.Core.BaseEvent 
{
    public override bool ExecuteHandler(object obj)
    {
        return ((Cytera.Core.HandlerPackage<InAppShopUpdatedEvent>) obj).handler(this);
    }
}
