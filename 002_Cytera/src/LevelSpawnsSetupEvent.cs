/*
 * Carries nothing; its class type alone routes it to the right handlers.
 */
using Cytera.Core;
using UnityEngine;

public class LevelSpawnsSetupEvent : BaseEvent
{
	public LevelSpawnsSetupEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<LevelSpawnsSetupEvent>)obj).handler(this);
	}
}
