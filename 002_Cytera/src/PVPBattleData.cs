/*
 * PVP battle data: opponents are queued, and each one is placed, first in first out, at the first
 * enemy spawn point that has no squad yet. Queuing before ProcessSpawns only stores the opponent,
 * since without level data the loop does nothing; ProcessSpawns then places the waiting ones.
 */
using UnityEngine;
using Cytera.Core;
using System.Collections.Generic;

public class PVPBattleData : IBattleDataProvider
{
	private BasePVPInstance _pvpInstance;
	public BasePVPInstance PVPInstance { get { return _pvpInstance; } }
	
	private List<PVPOpponent> _waitingOpponents = new List<PVPOpponent>();

	public PVPBattleData(BasePVPInstance pvpInstance)
	{
		_pvpInstance = pvpInstance;
	}
	
	public override void ProcessSpawns(LevelDataContainer levelData)
	{
		base.ProcessSpawns(levelData);
		ProcessOpponents();
	}
	
	public void QueueOpponent(PVPOpponent opponent)
	{
		_waitingOpponents.Add(opponent);
		ProcessOpponents();
	}
	
	private void ProcessOpponents()
	{
		while (_levelData != null && _waitingOpponents.Count > 0)
		{
			PVPOpponent opponent = _waitingOpponents[0];
			
			// If no empty spawn point is left, the opponent stays on the queue
			// until one is free.
			LevelDataEnemySpawnPoint spawnPoint = _levelData.EnemySpawnPoints.Find(obj => obj.Squad == null);
			if (spawnPoint == null)
				break;
			// The opponent leaves the queue only once a free point is found, so none is lost.
			_waitingOpponents.RemoveAt(0);
			if (spawnPoint != null)
			{
				GameLog.Log("[PVPBattleData] Adding opponent " + opponent.Name + " squad " + opponent.Squad.id + " to spawn point", "BATTLE");
				GameObject squadObject = BattleFactory.CreateSquad(_parent, opponent.Squad, _armyType, true);
				spawnPoint.Squad = squadObject;
			}
		}
	}
}
