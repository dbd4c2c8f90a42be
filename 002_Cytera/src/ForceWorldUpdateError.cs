/*
 * A client error event carrying a human-readable and a detailed message. ExecuteHandler casts its
 * argument to a HandlerPackage for this type and returns what the handler returns.
 */
using UnityEngine;
using Cytera.Core;

public class ForceWorldUpdateError : AbstractClientErrorEvent
{
    public ForceWorldUpdateError(string humanError, string detailedError) : base(humanError,detailedError)
    {

		
    }

    public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<ForceWorldUpdateError>) obj).handler(this);
	}
}
