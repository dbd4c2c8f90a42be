/*
 * A client error event holding a human-readable and a detailed error text, passed to typed
 * handlers.
 */
using Cytera.Core;

public class ServerOnFireError : AbstractClientErrorEvent
{
    public ServerOnFireError(string humanError, string detailedError)
        : base(humanError, detailedError)
    {
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<ServerOnFireError>)obj).handler(this);
    }
}
