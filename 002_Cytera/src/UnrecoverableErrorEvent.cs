/*
 * Client error event: its two error texts go to the base, and ExecuteHandler runs the handler from
 * a package typed for it.
 */
using Cytera.Core;

public class UnrecoverableErrorEvent : AbstractClientErrorEvent
{
    public UnrecoverableErrorEvent(string humanError, string detailedError)
        : base(humanError, detailedError)
    {
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<UnrecoverableErrorEvent>)obj).handler(this);
    }
}
