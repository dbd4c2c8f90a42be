/*
 * Carries an owner GameObject in a property with a private setter, assigned once by the
 * constructor.
 */
using Cytera.Core;
using UnityEngine;

public class TargetAcquiredEvent : BaseEvent
{
	public GameObject mOwner { get; private set; }

	public TargetAcquiredEvent(GameObject owner)
	{
		mOwner = owner;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<TargetAcquiredEvent>)obj).handler(this);
	}
}
