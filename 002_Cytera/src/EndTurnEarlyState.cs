/*
 * Ends the acting card's turn without an action. It queues ActionCompleteEvent and moves to
 * EndTurnState when a RenderPhaseCompleteEvent arrives, with no minimum wait. The states that send
 * here are ActionSelectState, when no power is chosen, and CardPreparationState, for a disabled
 * card.
 */
using Cytera.Core;
using UnityEngine;

public class EndTurnEarlyState : AbstractBattleState
{
    public EndTurnEarlyState()
    {
    }

    public override bool ValidState()
    {
        return (BM.ActingCard != null);
    }

    protected override void DoEnterState()
    {
        BattleHelper.BattleEventManager.AddListener<RenderPhaseCompleteEvent>(HandleRenderPhaseComplete);
        BattleHelper.BattleEventManager.QueueEvent(new ActionCompleteEvent());
    }

    protected override void DoLeaveState()
    {
        BattleHelper.BattleEventManager.DetachListener<RenderPhaseCompleteEvent>(HandleRenderPhaseComplete);
    }

    bool HandleRenderPhaseComplete(RenderPhaseCompleteEvent evt)
    {
        BM.ChangeState(new EndTurnState());
        return false;
    }
}
