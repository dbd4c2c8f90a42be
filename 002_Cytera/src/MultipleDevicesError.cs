/*
 * A client error event that carries a human-readable message and a detailed one.
 */
using Cytera.Core;

public class MultipleDevicesError : AbstractClientErrorEvent
{
    public MultipleDevicesError(string humanError, string detailedError)
        : base(humanError, detailedError)
    {
    }

    public override bool ExecuteHandler(object obj)
    {
        // The cast throws unless the package holds a MultipleDevicesError handler.
        return ((HandlerPackage<MultipleDevicesError>)obj).handler(this);
    }
}
