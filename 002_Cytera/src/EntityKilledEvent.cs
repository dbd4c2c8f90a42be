/*
 * Stores one entity GameObject; handlers read it through Entity(), which returns null if null was
 * passed.
 */
using Cytera.Core;
using UnityEngine;

public class EntityKilledEvent : BaseEvent
{
	private GameObject _entity;

	public EntityKilledEvent(GameObject entity)
	{
		_entity = entity;
	}

	public GameObject Entity()
	{
		return _entity;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<EntityKilledEvent>)obj).handler(this);
	}
}
