/*
 * Calls the level's RemoveLastPOI and completes immediately, without waiting for anything.
 */
using UnityEngine;

using Cytera.Core;
using Cytera.MobileNetwork;

public class DestroyLastAddedPOI : AbstractInstruction
{
    private Level level;
    
    public DestroyLastAddedPOI(Level level)
    {
        this.level = level;
    }
    
    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        level.RemoveLastPOI();
    }

    public override void Update()
    {
        
    }
}
