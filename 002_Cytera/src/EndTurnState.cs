using System.Collections;
using Cytera.Core;
using UnityEngine;

public class EndTurnState : AbstractBattleState 
{
    bool _preemptiveAction = false;

    /// <summary>
    /// Pass true for turns taken out of order, so effect durations are not counted down twice.
    /// </summary>
    public EndTurnState(bool preemptiveAction = false)
	{
        _preemptiveAction = preemptiveAction;
	}

    public override bool ValidState()
    {
        return (BM.ActingCard != null);
    }

    protected override void DoEnterState()
	{
        // Don't decrement ongoing power durations on a preemptive turn. 
        //  Otherwise ongoing durations become 1 less than they should when we return to the actual turn.
        if (!_preemptiveAction)
        {
            BM.ActingCard.GetComponent<EffectSet>().CheckEffectDurations();
        }

        // Queued after durations are updated, so listeners see the effects as they stand once the
        // turn is over.
        BattleHelper.BattleEventManager.QueueEvent(new EndTurnEvent(BM.ActingCard));
        AdvanceState();
	}

    protected override IEnumerator DoAdvanceState()
    {
        yield return null;

        BM.ChangeState(new StartTurnState());
    }
}
