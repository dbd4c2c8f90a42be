/*
 * Carries the BasePower given to its constructor; Power() returns that same reference to whichever
 * handler receives it.
 */
using Cytera.Core;
using UnityEngine;

public class PowerUnavailableEvent : BaseEvent
{
	private BasePower power;

	public PowerUnavailableEvent(BasePower power)
	{
		this.power = power;
	}

	public BasePower Power()
	{
		return power;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<PowerUnavailableEvent>)obj).handler(this);
	}
}
