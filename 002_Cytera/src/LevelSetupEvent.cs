/*
 * Field-less event that handlers recognize only by its HandlerPackage type.
 */
using Cytera.Core;
using UnityEngine;

public class LevelSetupEvent : BaseEvent
{
	public LevelSetupEvent()
	{
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<LevelSetupEvent>)obj).handler(this);
	}
}
