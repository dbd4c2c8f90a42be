/*
 * Shaped like the other client errors: two texts go to the base; ExecuteHandler casts the package
 * to this type's handler package.
 */
using Cytera.Core;

public class UnsupportedClientVersionError : AbstractClientErrorEvent
{
    public UnsupportedClientVersionError(string humanError, string detailedError)
        : base(humanError, detailedError)
    {
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<UnsupportedClientVersionError>)obj).handler(this);
    }
}
