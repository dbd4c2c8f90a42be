/*
 * Carries no fields, so handlers can tell it apart from other events only by its type.
 */
using Cytera.Core;
using UnityEngine;

public class BattleCheckpointCompleteEvent : BaseEvent
{
	public BattleCheckpointCompleteEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<BattleCheckpointCompleteEvent>)obj).handler(this);
	}
}
