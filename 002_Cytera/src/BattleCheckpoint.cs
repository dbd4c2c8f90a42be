/*
 * Holds the sequence at a battle checkpoint. Execute subscribes to the completion event before
 * announcing the start, and only that event marks the instruction completed.
 */
using UnityEngine;
using Cytera.Core;

public class BattleCheckpoint : AbstractInstruction
{
    public BattleCheckpoint() {}

    public override void Execute()
    {
        state  = ActivityScriptSequencer.SequenceState.RUNNING;

        BattleHelper.BattleEventManager.AddListener<BattleCheckpointCompleteEvent>(HandleCheckpointComplete, EventManager.Priority.DEFAULT);
        BattleHelper.BattleEventManager.QueueEvent(new BattleCheckpointStartedEvent());
    }

    /// <summary>
    /// Empty so the instruction stays RUNNING until HandleCheckpointComplete runs.
    /// </summary>
    public override void Update()
    {
    }

    public bool HandleCheckpointComplete(BattleCheckpointCompleteEvent evt)
    {
        // Detached first so a later checkpoint's completion does not reach this finished
        // instruction.
        BattleHelper.BattleEventManager.DetachListener<BattleCheckpointCompleteEvent>(HandleCheckpointComplete);
        state = ActivityScriptSequencer.SequenceState.COMPLETED;

        // let the event propagate up so the CardOverlay manager can handle it.
        return false;
    }
}
