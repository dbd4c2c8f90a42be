/*
 * Holds an entity and a credit amount fixed at construction; BattleLootManager queues one for each
 * dropped-credits event and adds its amount to its running total.
 */
using Cytera.Core;
using UnityEngine;

public class LootCollectedCreditsEvent : BaseEvent
{
	private GameObject _entity;

	private int _credits;

	public LootCollectedCreditsEvent(GameObject entity, int credits)
	{
		_entity = entity;
		_credits = credits;
	}

	public GameObject Entity()
	{
		return _entity;
	}

	public int Credits()
	{
		return _credits;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<LootCollectedCreditsEvent>)obj).handler(this);
	}
}
