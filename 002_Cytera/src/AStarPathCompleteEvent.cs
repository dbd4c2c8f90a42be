/*
 * A data-free event: ExecuteHandler casts the package to its own HandlerPackage type and returns
 * the handler's result.
 */
using Cytera.Core;
using UnityEngine;

internal class AStarPathCompleteEvent : BaseEvent
{
	public AStarPathCompleteEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<AStarPathCompleteEvent>)obj).handler(this);
	}
}
