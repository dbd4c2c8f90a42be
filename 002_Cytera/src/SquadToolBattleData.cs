/*
 * Places the single configured squad at the level's first enemy spawn point; the level must have
 * at least one enemy spawn point.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;

public class SquadToolBattleData : IBattleDataProvider
{
	public SquadPrototype squad = new SquadPrototype();
	
	public override void ProcessSpawns(LevelDataContainer levelData)
	{
		base.ProcessSpawns(levelData);
		
        LevelDataEnemySpawnPoint spawnPoint = _levelData.EnemySpawnPoints[0];
        spawnPoint.Squad = BattleFactory.CreateSquad(_parent, squad, _armyType, true);
    }
}
