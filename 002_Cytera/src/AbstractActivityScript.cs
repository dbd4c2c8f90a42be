using System;

using UnityEngine;
using System.Collections.Generic;

using Cytera.Core;
using Cytera.MobileNetwork;

/// <summary>
/// AbstractActivityScript is the base class for activities that want to use an intstruction profile.
/// 
/// An instruction profile is essentially a sequence of events (instructions), executed in a specific order.
/// An activity profile is a series of events centered around activity events (spawn enemies, spawn treasure, etc).
/// This class creates a set of helper functions to create those events.
/// 
/// Note that the ActivityScriptSequencer can spawn outside events at no time at all, however you should
/// only use those outside events to NON-LOGIC related events.  This means things like adding additional objects to a scene,
/// particles, or something of that nature.  Anything logical belongs in this class AbstractActivityScript.
/// </summary>

public abstract class AbstractActivityScript
{
    /// <summary>
    /// This is the sequencer's queue, handed in by Setup. The helpers below append to it, so the
    /// order of calls is the order of execution.
    /// </summary>
    public    List<AbstractInstruction>    activityEvents;
    protected LevelDataContainer           _levelDataContainer = new LevelDataContainer();
    protected Dictionary<string, int>      _enemySpawnPoints   = new Dictionary<string, int>();

    protected int      _levelsPassed;

    /// <summary>
    /// You should never be calling these methods
    /// </summary>
    
    public void Setup( List<AbstractInstruction> store )
    {
        // This must be assigned before SetupLogic, because subclass logic calls the helpers that
        // append to activityEvents.
        activityEvents  = store;
        SetupLogic();
    }
    
    protected abstract void SetupLogic();
    
    
    /// <summary>
    /// External places can query this script for level data to determine the state of the level.
    /// For instance, if the level has gotten to the 3rd spawn point, then this 3rd spawn is all of the player's
    /// which means the last spawn must be the enemy
    /// 
    /// Use these checks to make sure levels are considered complete
    /// </summary>
    public LevelDataContainer LevelDataContainer
    {
        get
        {
            return _levelDataContainer;
        }
    }

    public int LevelsPassed
    {
        get
        {
            return _levelsPassed;
        }
    }


    /// <summary>
    /// Resets the level data in the event the player backs out and re-enters.
    /// </summary>
    public void ResetLevelData()
    {
        _levelDataContainer.Reset();
    }
    
    //
    // Spawn stuff.
    //

    /// <summary>
    /// Instructs the subsystem to spawn treasure.
    /// </summary>
    /// <param name="treasureTag">Tag to call out a specific area in which a spawn occurs.</param>
    /// <param name="required">Tells the level data manager that these spawns are required.</param>
    public void SpawnTreasure(string treasureTag, bool required, string appearSFX, String pickupSFX)
    {
        // The spawn point is registered when the script is set up, not when the step runs, so the
        // container knows every spawn before the activity starts.
        _levelDataContainer.AddTreasureSpawnPoint(treasureTag, required);
        activityEvents.Add(new SpawnTreasure(treasureTag, this, appearSFX, pickupSFX));
    }
    
    /*
     * The spawnEnemy() step places enemies within an area or a point.
     * tagName tags the spawned enemies with a name that is also registered
     * as an enemy spawn point in the level data.
     */
    public void SpawnEnemy(EnemySpawn spawnArea, Level level, string tagName = "default")
    {
        // The same tag goes to the level data and to the spawned enemies, so the two can be
        // matched later.
        _levelDataContainer.AddEnemySpawnPoint(tagName);
        activityEvents.Add(new SpawnEnemies(spawnArea, level, tagName));
    }
    
    /// <summary>
    /// The beginBattle() step activates the Battle subsystem.
    /// </summary>
    public void StartBattle(Level level, string nextFlag, bool preventTilt)
    {
        activityEvents.Add(new StartBattle(level, nextFlag, preventTilt));
        // This Delay is queued after StartBattle, so the next step starts no earlier than 0.75 s
        // after StartBattle finishes.
        activityEvents.Add(new Delay(0.75f));
    }
    
    /// <summary>
    /// Pauses the battle until the checkpoint is completed.
    /// </summary>
    public void BattleCheckpoint()
    {
        // A 0.1 s gap comes before the checkpoint. The checkpoint then blocks the queue until its
        // completion event arrives.
        activityEvents.Add(new Delay(0.1f));
        activityEvents.Add(new BattleCheckpoint());
    }


}
