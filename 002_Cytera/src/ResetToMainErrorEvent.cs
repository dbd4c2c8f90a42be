/*
 * A client error event holding a human-readable and a detailed error text.
 */
using Cytera.Core;

public class ResetToMainErrorEvent : AbstractClientErrorEvent
{
    public ResetToMainErrorEvent(string humanError, string detailedError)
        : base(humanError, detailedError)
    {
    }

    public override bool ExecuteHandler(object obj)
    {
        // The cast throws unless obj is a HandlerPackage for this event type.
        return ((HandlerPackage<ResetToMainErrorEvent>)obj).handler(this);
    }
}
