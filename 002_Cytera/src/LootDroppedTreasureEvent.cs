/*
 * Has the same tag and name fields as the collected treasure event; BattleLootManager listens only
 * for the collected treasure events, not this dropped one.
 */
using Cytera.Core;
using UnityEngine;

public class LootDroppedTreasureEvent : BaseEvent
{
	private string _treasureTag;

	private string _rewardName;

	public LootDroppedTreasureEvent(string treasureTag, string rewardName)
	{
		_treasureTag = treasureTag;
		_rewardName = rewardName;
	}

	public string TreasureTag()
	{
		return _treasureTag;
	}

	public string RewardName()
	{
		return _rewardName;
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<LootDroppedTreasureEvent>)obj).handler(this);
	}
}
