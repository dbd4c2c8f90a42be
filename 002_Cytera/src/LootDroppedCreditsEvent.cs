/*
 * Holds an entity and an amount; BattleLootManager's handler copies both into a new queued
 * LootCollectedCreditsEvent rather than counting them.
 */
using Cytera.Core;
using UnityEngine;

public class LootDroppedCreditsEvent : BaseEvent
{
	private GameObject _entity;

	private int _credits;

	public LootDroppedCreditsEvent(GameObject entity, int credits)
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
		return ((HandlerPackage<LootDroppedCreditsEvent>)obj).handler(this);
	}
}
