/*
 * Field-less event routed to handlers solely by its own type.
 */
using Cytera.Core;
using UnityEngine;

public class RenderPhaseCompleteEvent : BaseEvent
{
	public RenderPhaseCompleteEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<RenderPhaseCompleteEvent>)obj).handler(this);
	}
}
