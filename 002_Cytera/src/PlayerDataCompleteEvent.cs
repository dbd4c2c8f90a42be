/// <summary>
/// Event that passes itself to its typed handler package and returns the handler's result.
/// </summary>
public class PlayerDataCompleteEvent : Cytera.Core.BaseEvent 
{
    public override bool ExecuteHandler(object obj)
    {
        return ((Cytera.Core.HandlerPackage<PlayerDataCompleteEvent>) obj).handler(this);
    }
}
