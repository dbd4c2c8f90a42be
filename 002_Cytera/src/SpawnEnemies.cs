/*
 * Points the paper doll manager at an enemy spawn area, queues an InitializeWaveEvent for the NPC
 * army with a squad tag, and completes immediately.
 */
using Cytera.LaunchpadFramework;
using UnityEngine;

public class SpawnEnemies : AbstractInstruction
{
    public SpawnEnemies(EnemySpawn spawnArea, Level level, string squadTag = "default")
    {
        this.spawnArea = spawnArea;
        this.squadTag = squadTag;
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        // A null spawn area raises FatalError and queues no wave, although the instruction is
        // already marked completed.
        if (spawnArea == null)
        {
            FatalError("SpawnEnemies references a non-existing spawnArea.");
            return;
        }
        PaperDollManager paperDollManager = BattleManager.Instance.PaperDollManager;
        paperDollManager.SetSpawnArea(spawnArea);
        BattleHelper.BattleEventManager.QueueEvent(new InitializeWaveEvent(ArmyType.NPC, squadTag));
    }

    public override void Update()
    {
    }

    private EnemySpawn spawnArea;
    private string squadTag;
}
