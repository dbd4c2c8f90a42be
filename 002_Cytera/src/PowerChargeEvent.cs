/*
 * Holds a BasePower in a public settable property, so handlers can replace it after construction.
 */
using Cytera.Core;
using UnityEngine;

public class PowerChargeEvent : BaseEvent
{
	public BasePower Power { get; set; }

	public PowerChargeEvent(BasePower power)
	{
		Power = power;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<PowerChargeEvent>)obj).handler(this);
	}
}
