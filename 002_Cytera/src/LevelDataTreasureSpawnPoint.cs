/*
 * Treasure spawn point with a fixed tag and required flag, plus the reward name and tier set later
 * by SetReward.
 */
using UnityEngine;

public class LevelDataTreasureSpawnPoint 
{
	private readonly string _tagName;
	private readonly bool _required;
	
	private string _rewardName;
	private int _rewardTier;
	
	public string TagName { get { return _tagName; } }	
	public bool Required { get { return _required; } }	

	public string RewardName { get { return _rewardName; } }	
	public int RewardTier { get { return _rewardTier; } }	
	
	public LevelDataTreasureSpawnPoint(string tagName, bool required)
	{
		_tagName = tagName;
		_required = required;
	}
	
	public void SetReward(string name, int tier)
	{
		_rewardName = name;
		_rewardTier = tier;
	}
	
	public string GetRewardPrefab()
	{
		// Tiers 1 to 5 map to their own prefab path, so 3 gives UI/3dIconTreasureTier03Prefab; any
		// other tier, including an unset 0, uses the tier 01 path.
		if (_rewardTier >= 1 && _rewardTier <= 5)
			return string.Format("UI/3dIconTreasureTier0{0}Prefab", _rewardTier);
		
		return "UI/3dIconTreasureTier01Prefab";
	}
}
