using Cytera.Core;

/// <summary>
/// Asks the SceneContextManager to switch to Context. Without Force, a request for the context
/// that is already current is ignored; with Force the context is left and entered again, which
/// refreshes its screen.
/// </summary>
public class ChangeUIStateEvent : BaseEvent
{
    public readonly SceneContext Context;
    public readonly bool Force;

    public ChangeUIStateEvent(SceneContext context, bool force = false)
    {
        Context = context;
        Force = force;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<ChangeUIStateEvent>)obj).handler(this);
    }
}
