/*
 * Prepares BM.ActingCard for its turn and picks the state that follows. On entry a TaskManager
 * chains four steps: charge powers, signal ready powers, check ongoing effects, then
 * CheckForActions. CheckForActions sets _nextState to EndTurnEarlyState for a disabled card.
 * Otherwise it sets an ActionExecuteState that aims the standard power at a live forced target.
 * DoAdvanceState falls back to ActionSelectState when neither case applies.
 */
using System.Collections;
using Cytera.Core;
using UnityEngine;

public class CardPreparationState : AbstractBattleState
{
    AbstractBattleState _nextState;

    public CardPreparationState()
    {
    }

    public override bool ValidState()
    {
        return (BM.ActingCard != null);
    }

    // We should only enter this state once we know we have a card to prepare.
    protected override void DoEnterState()
    {
        GameObject card = BM.ActingCard;

        TaskManager tasks = new TaskManager();
        tasks.Add(new ChargePowersTask(tasks, card));
        tasks.Add(new SignalReadyPowersTask(tasks, card));
        tasks.Add(new CheckOngoingEffectsTask(tasks, card));
        tasks.Add(new SimpleCallbackTask(tasks, this.CheckForActions));
        tasks.ExecuteAll();
    }

    IEnumerator CheckForActions()
    {
        yield return new WaitForSeconds(0.1f);

        // BM may be gone after the wait, and in that case the state does not advance.
        if (BM != null)
        {
            // The enabled check runs first, so a disabled card skips its turn even when it has a
            // forced target.
            if (_nextState == null)
                CheckEnabled();
            if (_nextState == null)
                CheckForced();

            AdvanceState();
        }
    }
    
    void CheckEnabled()
    {
        GameObject card = BM.ActingCard;

        if (!CardUtils.IsEnabled(card))
        {
            GameLog.Log("[CardSelectState] Card is not enabled. Skipping turn.", "BATTLE");
            _nextState = new EndTurnEarlyState();
        }
    }

    void CheckForced()
    {
        GameObject card = BM.ActingCard;
        
        GameObject forceTarget = CardUtils.GetForcedTarget(card);
        // A forced target that is null or dead is ignored, and the card goes on to choose
        // normally.
        if (forceTarget != null && CardUtils.IsAlive(forceTarget))
        {
            GameLog.Log("[CardSelectState] Card has forced target. Forcing action.", "BATTLE");
            ActionPackage package = new ActionPackage(card, ActionPackageType.Forced);
            BasePower power = card.GetComponent<PowerSet>().GetStandardPower();
            package.SetPower(power, PowerSelectionType.STANDARD);
            package.TargetCard = forceTarget;
            _nextState = new ActionExecuteState(package);
        }
    }

    protected override IEnumerator DoAdvanceState()
    {
        yield return null;
        if (BM != null)
        {
            if (_nextState == null)
                _nextState = new ActionSelectState();

            BM.ChangeState(_nextState);
        }
    }
}
