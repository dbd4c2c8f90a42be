/*
 * Field-less event, routed solely by its type through a matching HandlerPackage.
 */
using Cytera.Core;
using UnityEngine;

public class EndBattleWaveEvent : BaseEvent
{
	public EndBattleWaveEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EndBattleWaveEvent>)obj).handler(this);
	}
}
