/*
 * Mission battle data: the constructor registers every opponent squad and treasure under the
 * single tag default. ProcessSpawns places squads through the base class, then treasures, then
 * kill credits. The treasure limit is rolled once and kept across levels, while credits are
 * recomputed for each level.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;


/// <summary>
/// Battle data provider for PVE battles
/// Squad/Treasure tag/Reward key is always "default" for missions
/// </summary>
public class MissionEventBattleData : IPVEBattleDataProvider
{
	private MissionOperationInstance _missionEvent;
	private IMissionHelper _missionHelper;

	public MissionEventBattleData(MissionOperationInstance missionEvent)
	{
		_missionEvent = missionEvent;
		_missionHelper = _missionEvent.GetHelper();
		
		foreach (string opponentId in _missionEvent.GetOpponents())
			AddSquad("default", opponentId);
		
		foreach (MissionRewardWrapper wrapper in _missionEvent.GetMissionRewards().GetTreasures())
			AddTreasure("default", wrapper.RewardId, wrapper.RewardTier);
	}
	
	public override void ProcessSpawns(LevelDataContainer levelData)
	{
		base.ProcessSpawns(levelData);
		
		int totalTreasureCount = BattleManager.Instance.LootManager.Treasures.Count;
		
        if (_limitTreasures == -1)
            _limitTreasures = GameConstants.RANDOM.Next(_missionEvent.Prototype.minTreasures - totalTreasureCount, _missionEvent.Prototype.maxTreasures + 1 - totalTreasureCount); // exclusive of max value
		
        AssignTreasures();
		
		int foundCredits = _missionEvent.GetMissionRewards() != null ? _missionEvent.GetMissionRewards().GetKillCredits() : 0;
		
		MissionBattleContext context = (MissionBattleContext)BattleManager.Instance.BattleContext();
		if(context.GetTotalEnemySquadCount() == 0)
		{
			_killRewardCredits = foundCredits;
		}
		else
		{
			// Credits are split by this level's share of all squads. With 100 credits, 5 squads, 1
			// defeated and 3 here, the spread is min(3, 4) = 3 and the credits are floor(3 / 5 *
			// 100) = 60.
			_spreadCreditsOver = Mathf.Min(_levelData.EnemySpawnPoints.Count, context.GetTotalEnemySquadCount() - context.GetDefeatedEnemySquadCount());
			_killRewardCredits = Mathf.FloorToInt((float)_spreadCreditsOver / context.GetTotalEnemySquadCount() * foundCredits);
		}

		AssignCredits();
	}
	
	public override void ValidateSquadTag(string squadTag)
	{
		if (!_squads.ContainsKey(squadTag))
		{
			// Ordered missions draw squads in their listed order; others draw at random.
			if (_missionEvent.SelectionType == MissionGroupSelectionType.Ordered)
				_squads.Add(squadTag, new OrderedStringListContainer());
			else
				_squads.Add(squadTag, new RandomStringListContainer());
		}
	}
	
	public override void ValidateTreasureTag(string treasureTag)
	{
		if (!_treasures.ContainsKey(treasureTag))
			_treasures.Add(treasureTag, new RandomStringListContainer());
	}

	public IMissionHelper GetMissionHelper()
	{
		return _missionHelper;
	}
}
