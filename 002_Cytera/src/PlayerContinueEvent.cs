/*
 * Field-less event; all dispatch goes through a HandlerPackage typed to this class.
 */
using Cytera.Core;
using UnityEngine;

public class PlayerContinueEvent : BaseEvent
{
	public PlayerContinueEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<PlayerContinueEvent>)obj).handler(this);
	}
}
