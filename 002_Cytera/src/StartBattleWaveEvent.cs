/*
 * Field-less event, dispatched like the others through its typed HandlerPackage.
 */
using Cytera.Core;
using UnityEngine;

public class StartBattleWaveEvent : BaseEvent
{
	public StartBattleWaveEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<StartBattleWaveEvent>)obj).handler(this);
	}
}
