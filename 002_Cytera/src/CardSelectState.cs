/*
 * Takes the turn manager's ready card, makes it BM.ActingCard and announces it, then picks the
 * next state. A preempted card with a preemptive power goes straight to ActionExecuteState with
 * that power; every other case goes to CardPreparationState.
 */
using System.Collections;
using Cytera.Core;
using UnityEngine;

public class CardSelectState : AbstractBattleState 
{
    ReadyCard _readyCard;
    AbstractBattleState _nextState;
    
    public CardSelectState()
    {
    }

    protected override void DoEnterState()
    {
        _readyCard = BM.GetTurnManager().GetReadyCard();

        BM.ActingCard = _readyCard.Card;
        BattleHelper.BattleEventManager.QueueEvent(new CardSelectEvent(_readyCard.Card));

        // If preemption triggered, check for preemptive powers.
        if (_readyCard.Preempted)
        {
            BasePower preempt = _readyCard.Card.GetComponent<PowerSet>().FindPreemptivePower(true);
            // A preempted card with no preemptive power leaves _nextState null, and it is then
            // prepared as if it had been selected.
            if (preempt != null)
            {
                ActionPackage package = new ActionPackage(_readyCard.Card, ActionPackageType.Preemptive);
                package.SetPower(preempt, PowerSelectionType.SPECIAL);
                _nextState = new ActionExecuteState(package);
            }
        }

        AdvanceState();
    }

    protected override IEnumerator DoAdvanceState()
    {
        yield return null;

        // If a state has not been set, someone was selected (as opposed to preempted).
        if (_nextState == null)
            _nextState = new CardPreparationState();

        BM.ChangeState(_nextState);
    }
}
