/*
 * Event that passes itself to its typed handler package and returns the handler's result.
 */
using Cytera.Core;

public class PostInitEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<PostInitEvent>) obj).handler(this);
    }
}
