/*
 * Stores a target GameObject with a private setter; GetTarget() and the target property return the
 * same value.
 */
using Cytera.Core;
using UnityEngine;

public class ProjectileHitEvent : BaseEvent
{
	public GameObject target { get; private set; }

	public ProjectileHitEvent(GameObject target)
	{
		this.target = target;
	}

	public GameObject GetTarget()
	{
		return target;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<ProjectileHitEvent>)obj).handler(this);
	}
}
