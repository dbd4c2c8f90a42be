/// <summary>
/// Event that passes itself to its typed handler package and returns the handler's result.
/// </summary>
public class GameInitCompleteEvent : Cytera.Core.BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((Cytera.Core.HandlerPackage<GameInitCompleteEvent>) obj).handler( this );
    }
}
