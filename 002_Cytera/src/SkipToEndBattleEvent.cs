/*
 * Carries no data; a HandlerPackage of this type receives it.
 */
using Cytera.Core;
using UnityEngine;

public class SkipToEndBattleEvent : BaseEvent
{
	public SkipToEndBattleEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<SkipToEndBattleEvent>)obj).handler(this);
	}
}
