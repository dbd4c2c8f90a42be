using UnityEngine;
using Cytera.Core;

/// <summary>
/// An instruction is a singular piece of logic to be executed by the main script.
/// </summary>

public abstract class AbstractInstruction
{
    /// <summary>
    /// Starts as QUEUED, the enum's first value.
    /// </summary>
    public ActivityScriptSequencer.SequenceState     state;
    public float delay;
    /// <summary>
    /// The sequencer passes over the instruction while Time.time is below this. The default of -1
    /// makes it due at once.
    /// </summary>
    public float executeAt = -1;
    
    public virtual void Execute()
    {
        state  = ActivityScriptSequencer.SequenceState.RUNNING;
    }

    /// <summary>
    /// The default Update completes on its first call. Waiting steps override it, often with an
    /// empty body, so that only their callback completes them.
    /// </summary>
    public virtual void Update()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }

    protected static void FatalError(string errorText)
    {
        GameLog.LogError(errorText);
    }

    public virtual void Skip()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
    }
}
