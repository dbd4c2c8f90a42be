/*
 * Base for PVE battle data. Subclasses register squad names and treasure rewards under tags, and
 * each level's ProcessSpawns draws from those tag containers to build a squad at every enemy spawn
 * point. AssignCredits reads the squads placed by AssignSquads, so it must run after
 * ProcessSpawns. Containers keep their remaining items across levels and are refilled only on the
 * first level, and the enemy squad count adds up over all levels.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

/// <summary>
/// Battle data provider for PVE battles
/// </summary>
public abstract class IPVEBattleDataProvider : IBattleDataProvider
{
	/// <summary>
	/// A value of -1 means no limit was chosen; with it, AssignTreasures places no default
	/// treasure.
	/// </summary>
	protected int _limitTreasures = -1;
	protected int _killRewardCredits;
	protected int _spreadCreditsOver;
	protected int _totalEnemySquads;
	
	protected Dictionary<string, IStringListContainer> _squads = new Dictionary<string, IStringListContainer>();
	protected Dictionary<string, IStringListContainer> _treasures = new Dictionary<string, IStringListContainer>();
	protected Dictionary<string, int> _treasureTierMap = new Dictionary<string, int>();

	public override void ProcessSpawns(LevelDataContainer levelData)
	{
		base.ProcessSpawns(levelData);
		
		// On the first level the containers start again from their full lists; on later levels,
		// drawing continues where the last level stopped.
		if (BattleManager.Instance.ActivityScript().LevelsPassed <= 1)
			ResetContainers();

		AssignSquads();
		_totalEnemySquads += _levelData.EnemySpawnPoints.Count;
	}

	public int GetTotalEnemySquads()
	{
		return _totalEnemySquads;
	}
	
	protected void AddSquad(string squadTag, string squadName)
	{
		ValidateSquadTag(squadTag);
		_squads[squadTag].AddItem(squadName);
	}
	
	protected void AddTreasure(string treasureTag, string rewardName, int tier)
	{
		ValidateTreasureTag(treasureTag);
		_treasures[treasureTag].AddItem(rewardName);
		// Tiers are keyed by reward name, so each reward name can be added only once; a second Add
		// throws.
		_treasureTierMap.Add(rewardName, tier);
	}
	
	public abstract void ValidateSquadTag(string squadTag);
	public abstract void ValidateTreasureTag(string treasureTag);
	
	protected void ResetContainers()
	{
		foreach (IStringListContainer container in _squads.Values)
			container.Reset();
		
			  foreach (IStringListContainer container in _treasures.Values)
			container.Reset();
	}
	
	protected void AssignSquads()
	{
		foreach(LevelDataEnemySpawnPoint spawnPoint in _levelData.EnemySpawnPoints)
		{
			ValidateSquadTag(spawnPoint.TagName);
			string squadName = _squads[spawnPoint.TagName].NextItem();

			SquadPrototype squad = GameManager.DataManager.GetSquad(squadName, true);
			spawnPoint.Squad = BattleFactory.CreateSquad(_parent, squad, _armyType, true);
		}
	}

	protected void AssignCredits()
	{
		if (_killRewardCredits == 0)
			return;

		// sum up the power of all the opponents
		Dictionary<int, GameObject> weights = new Dictionary<int, GameObject>();
		int totalWeight = 0;
		int currentDefeatedCount = 0;
		foreach (LevelDataEnemySpawnPoint spawnPoint in _levelData.EnemySpawnPoints)
		{
			// With a spread of 2, the first two spawn points are counted and the loop stops at the
			// third; a spread of 0 counts them all.
			if (_spreadCreditsOver > 0)
			{
				currentDefeatedCount++;
				if (currentDefeatedCount > _spreadCreditsOver)
					break;
			}

			List<GameObject> livingCards = SquadUtils.GetLivingMembers(spawnPoint.Squad);
			foreach(GameObject card in livingCards)
			{
				// Each living card adds a weight of max(1, EncounterLevel^1.4 rounded down) and is
				// stored under the running total. Levels 1, 2 and 5 give weights 1, 2 and 9 and
				// keys 1, 3 and 12, so a roll of 4 lands on the third card. The keys rise
				// strictly, so Add never meets a duplicate.
				totalWeight += Math.Max(1, (int)Math.Pow(CardUtils.GetCardInstance(card).EncounterLevel, 1.4));
				weights.Add(totalWeight, card);
			}
		}
		
		// grant the user a random card reward
		int creditsLeft = _killRewardCredits;
		while(creditsLeft > 0)
		{
			// Credits go out in chunks of 5 to 14, with the last chunk cut to what remains; 20
			// credits might go out as 9, then 11.
			int perCard = UnityEngine.Random.Range(5, 15);
				
			if (perCard > creditsLeft)
				perCard = creditsLeft;
						
			// Random.Range(1, total + 1) covers 1 to total, so every card can be picked.
			// Find gives 0 when no key matches, and that case is logged.
			int randomWeight = UnityEngine.Random.Range(1, totalWeight + 1);
			int key = new List<int>(weights.Keys).Find(obj => randomWeight <= obj);
			
			// With no living cards, the roll is 1 and no key exists, so each chunk is logged, and
			// the loop still ends as credits count down.
			if (weights.ContainsKey(key))
				CardUtils.AddCreditReward(weights[key], perCard);
			else
				GameLog.Log("[AssignCredits] Couldn't find card with " + randomWeight, "BATTLE");
								
			creditsLeft -= perCard;
		}
	}

	protected void AssignTreasures()
	{
		// ensure no treasure values are ommitted from the container if a spawn limit is imposed 
		if (_limitTreasures > -1 && BattleManager.Instance.LootManager.Treasures.Count == 0 && _treasures.ContainsKey("default"))
			_treasures["default"].Constrain(_limitTreasures);
		
		// Treasures already held by the loot manager count toward the limit.
		int treasureCount = BattleManager.Instance.LootManager.Treasures.Count;
		List<LevelDataTreasureSpawnPoint> optionalSpawnPoints = new List<LevelDataTreasureSpawnPoint>();
		foreach (LevelDataTreasureSpawnPoint spawnPoint in _levelData.TreasureSpawnPoints)
		{
			ValidateTreasureTag(spawnPoint.TagName);
			
			// Non-default tags always receive a reward, whatever the limit.
			if (spawnPoint.TagName != "default")
			{
				UpdateTreasureSpawnPoint(spawnPoint, _treasures[spawnPoint.TagName].NextItem());
			}
			else
			{
				// default rewards are assigned if spawn limit has not been reached and spawn is required
				if (treasureCount < _limitTreasures && spawnPoint.Required)
				{
					UpdateTreasureSpawnPoint(spawnPoint, _treasures[spawnPoint.TagName].NextItem());
					treasureCount++;
				}
				else
				{
					optionalSpawnPoints.Add(spawnPoint);
				}
			}
		}
		
		// fill remaining treasure slots with optional spawns
		for(; treasureCount < _limitTreasures && optionalSpawnPoints.Count > 0; treasureCount++)
		{
			// Any of the remaining optional points can be picked.
			int randomIndex = GameConstants.RANDOM.Next(optionalSpawnPoints.Count);
			
			// With a limit of 3, one required default point filled and optional points B, C and D,
			// two of them are picked at random and the third stays empty.
			UpdateTreasureSpawnPoint(optionalSpawnPoints[randomIndex], _treasures["default"].NextItem());
			optionalSpawnPoints.RemoveAt(randomIndex);
		}
	}
	
	private void UpdateTreasureSpawnPoint(LevelDataTreasureSpawnPoint spawnPoint, string reward)
	{
		spawnPoint.SetReward(reward, _treasureTierMap[reward]);
	}
}
