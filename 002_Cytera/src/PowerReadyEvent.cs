/*
 * Wraps a BasePower that stays read-only after construction and is returned by Power() to the
 * handler on dispatch.
 */
using Cytera.Core;
using UnityEngine;

public class PowerReadyEvent : BaseEvent
{
	private BasePower power;

	public PowerReadyEvent(BasePower power)
	{
		this.power = power;
	}

	public BasePower Power()
	{
		return power;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<PowerReadyEvent>)obj).handler(this);
	}
}
