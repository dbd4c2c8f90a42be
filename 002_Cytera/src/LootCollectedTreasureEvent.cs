/*
 * Holds a treasure tag and a reward name; BattleLootManager's handler uses only RewardName,
 * appending it to its treasure list and label count.
 */
using Cytera.Core;
using UnityEngine;

public class LootCollectedTreasureEvent : BaseEvent
{
	private string _treasureTag;

	private string _rewardName;

	public LootCollectedTreasureEvent(string treasureTag, string rewardName)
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
		return ((HandlerPackage<LootCollectedTreasureEvent>)obj).handler(this);
	}
}
