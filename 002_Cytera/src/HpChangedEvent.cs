/*
 * Reports an entity and an integer delta; the event keeps whatever value it is given, whether
 * positive, negative or zero.
 */
using Cytera.Core;
using UnityEngine;

public class HpChangedEvent : BaseEvent
{
	private GameObject entity;

	private int delta;

	public HpChangedEvent(GameObject entity, int delta)
	{
		this.entity = entity;
		this.delta = delta;
	}

	public GameObject Entity()
	{
		return entity;
	}

	public int Delta()
	{
		return delta;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<HpChangedEvent>)obj).handler(this);
	}
}
