/*
 * Dispatches itself by casting the package to its typed handler and calling it.
 */
using Cytera.Core;

public class BottomHudInitializedEvent : BaseEvent
{
    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<BottomHudInitializedEvent>) obj).handler(this);
    }
}
