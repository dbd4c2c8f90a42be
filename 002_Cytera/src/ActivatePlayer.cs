/*
 * Queues a wave-initialization event for the player's army with the default tag, then completes at
 * once.
 */
using UnityEngine;
using Cytera.Core;

public class ActivatePlayer: AbstractInstruction
{
    public ActivatePlayer() {}

    public override void Execute()
    {
		BattleHelper.BattleEventManager.QueueEvent(new InitializeWaveEvent(ArmyType.PLAYER, "default"));
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }
}
