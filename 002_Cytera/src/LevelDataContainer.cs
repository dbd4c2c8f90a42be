/*
 * Holds the enemy and treasure spawn points of one level, created by tag. Data providers fill each
 * point's squad or reward, and battle code takes them back out by tag. GetNextSquad and
 * GetNextTreasure take the first point with a matching tag and remove it, so repeated calls walk
 * through same-tag points in insertion order, while PeekNextTreasure leaves the point in place.
 * All three throw ApplicationException when no point has the tag.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Combat data container. Each instance represents data for a fight that appears at the same time (aka a "level")
/// Does no processing of its own
/// </summary>
public class LevelDataContainer
{
	private readonly List<LevelDataEnemySpawnPoint> _enemySpawnPoints = new List<LevelDataEnemySpawnPoint>();
	public List<LevelDataEnemySpawnPoint> EnemySpawnPoints 		{ get { return _enemySpawnPoints; } }
	
	private readonly List<LevelDataTreasureSpawnPoint> _treasureSpawnPoints = new List<LevelDataTreasureSpawnPoint>();
	public List<LevelDataTreasureSpawnPoint> TreasureSpawnPoints 	{ get { return _treasureSpawnPoints; } }

	/// <summary>
	/// Clears the points in place; the lists handed out through the properties are the same
	/// objects, so they empty too.
	/// </summary>
	public void Reset()
	{
		_enemySpawnPoints.Clear();
		_treasureSpawnPoints.Clear();
	}
	
	/// <summary>
	/// Iterates through spawn points, returns unique list of cards by ID
	/// </summary>
	public List<CardPrototype> GetUniqueCards()
	{
		// First-seen order is kept: the set only filters repeat ids, and points without a squad or
		// members without a card instance component are skipped.
		HashSet<string> idHash = new HashSet<string>();
		List<CardPrototype> uniqueCards = new List<CardPrototype>();
		
		foreach(LevelDataEnemySpawnPoint enemy in _enemySpawnPoints)
		{
			if (enemy.Squad == null)
				continue;
			
			SquadComponent squadComp = enemy.Squad.GetComponent<SquadComponent>();
			if (squadComp != null)
			{
				foreach(GameObject member in squadComp.Slots())
				{
					CardInstanceComponent cardInstanceComp = member.GetComponent<CardInstanceComponent>();
					if (cardInstanceComp != null)
					{
						CardPrototype proto = cardInstanceComp.cardInstance.GetPrototype();
						if (!idHash.Contains(proto.id))
						{
							idHash.Add(proto.id);
							uniqueCards.Add(proto);
						}
					}
				}
			}
		}
		
		return uniqueCards;
	}

	public void AddEnemySpawnPoint(string tagName)
	{
		_enemySpawnPoints.Add(new LevelDataEnemySpawnPoint(tagName));	
	}
	
	public void AddTreasureSpawnPoint(string tagName, bool required)
	{
		_treasureSpawnPoints.Add(new LevelDataTreasureSpawnPoint(tagName, required));	
	}

	public GameObject GetNextSquad(string tagName)
	{
		LevelDataEnemySpawnPoint data = _enemySpawnPoints.Find(obj => obj.TagName == tagName);
		
		if (data == null)
			throw new System.ApplicationException("[LevelDataContainer:GetNextSquad] Could not find next squad for " + tagName);
		
		_enemySpawnPoints.Remove(data);
		
		// The squad may still be null if no provider filled this point.
		return data.Squad; 
	}
	
	public LevelDataTreasureSpawnPoint GetNextTreasure(string tagName)
	{
		LevelDataTreasureSpawnPoint data = _treasureSpawnPoints.Find(obj => obj.TagName == tagName);
		
		if (data == null)
			throw new System.ApplicationException("[LevelDataContainer:GetNextTreasure] Could not find next treasure for " + tagName);
		
		_treasureSpawnPoints.Remove(data);
		
		return data; 
	}
	
	public LevelDataTreasureSpawnPoint PeekNextTreasure(string tagName)
	{
		LevelDataTreasureSpawnPoint data = _treasureSpawnPoints.Find(obj => obj.TagName == tagName);
		
		if (data == null)
			throw new System.ApplicationException("[LevelDataContainer:GetNextTreasure] Could not find next treasure for " + tagName);
		
		return data; 
	}
}
