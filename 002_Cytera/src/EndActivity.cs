/*
 * Re-enables the portrait camera node and queues an end-of-battle event. It then stays RUNNING
 * with an empty Update, so the sequencer starts no later instruction.
 */
using UnityEngine;

using Cytera.Core;
using Cytera.MobileNetwork;


public class EndActivity : AbstractInstruction
{
	public EndActivity() {}
    
    public override void Execute()
    {
        BattleManager.Instance.PortraitManager.cameraNode.SetActive(true); // force a re-enable 

        BattleHelper.BattleEventManager.QueueEvent(new EndBattleEvent(0.75f));

        state = ActivityScriptSequencer.SequenceState.RUNNING;
    }
    
    public override void Update()
    {
    }
}
