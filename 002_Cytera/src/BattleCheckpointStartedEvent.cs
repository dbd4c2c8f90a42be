/*
 * Another field-less event, dispatched through a HandlerPackage typed to this class.
 */
using Cytera.Core;
using UnityEngine;

public class BattleCheckpointStartedEvent : BaseEvent
{
	public BattleCheckpointStartedEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<BattleCheckpointStartedEvent>)obj).handler(this);
	}
}
