/*
 * Field-less event; dispatch depends only on the HandlerPackage being typed to this class.
 */
using Cytera.Core;
using UnityEngine;

public class CancellPowerEvent : BaseEvent
{
	public CancellPowerEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<CancellPowerEvent>)obj).handler(this);
	}
}
