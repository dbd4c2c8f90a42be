/*
 * Wraps another BaseEvent, returned by GetEvent(); dispatching this wrapper calls DelayedEvent
 * handlers and does not itself dispatch the inner event.
 */
using Cytera.Core;
using UnityEngine;

public class DelayedEvent : BaseEvent
{
	private BaseEvent evt;

	public DelayedEvent(BaseEvent evt)
	{
		this.evt = evt;
	}

	public BaseEvent GetEvent()
	{
		return evt;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<DelayedEvent>)obj).handler(this);
	}
}
