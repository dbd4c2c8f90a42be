/*
 * Client error event that carries a readable and a detailed message and is passed to handlers of
 * its own type.
 */
using Cytera.Core;

public class ForceClientUpdateError : AbstractClientErrorEvent
{
    public ForceClientUpdateError(string humanError, string detailedError)
        : base(humanError, detailedError)
    {
    }

    public override bool ExecuteHandler(object obj)
    {
        // The cast throws unless obj is a handler package for this event type.
        return ((HandlerPackage<ForceClientUpdateError>)obj).handler(this);
    }
}
