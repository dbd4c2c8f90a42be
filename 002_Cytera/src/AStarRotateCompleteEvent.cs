/*
 * Same data-free pattern: the handler package must be typed for this exact event class, or the
 * cast throws.
 */
using Cytera.Core;
using UnityEngine;

internal class AStarRotateCompleteEvent : BaseEvent
{
	public AStarRotateCompleteEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<AStarRotateCompleteEvent>)obj).handler(this);
	}
}
