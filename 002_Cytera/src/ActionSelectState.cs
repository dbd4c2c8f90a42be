/*
 * Lets the acting card's side choose a power for the turn, then hands the chosen ActionPackage to
 * the next battle state. On entry it finds the army that owns BM.ActingCard. If that army's
 * AIActor is active, a one-task TaskManager runs SelectAIAction after a delay read from
 * PlayerPrefs. Otherwise the state listens for CardPressedEvent and starts a Standard package for
 * the player to fill. Both paths end in ExecutePackage, which moves to ActionExecuteState when a
 * power is set and to EndTurnEarlyState when none is.
 */
using System.Collections;
using Cytera.Core;
using UnityEngine;

public class ActionSelectState : AbstractBattleState
{
    ActionPackage _actionPackage;
    /// <summary>
    /// ExecutePackage sets this and HandleCardPressed checks it, so only the first press that sends
    /// a package is acted on by this state instance; a new instance starts false.
    /// </summary>
    bool _executing;

    AIActor _ai;

    public ActionSelectState()
    {
    }

    public override bool ValidState()
    {
        return (BM.ActingCard != null);
    }

    protected override void DoEnterState()
    {
        BattleHelper.BattleEventManager.QueueEvent(new ActionSelectEvent());

        GameObject card = BM.ActingCard;
        ArmyType army = CardUtils.GetArmyType(card);
        _ai = BM.GetArmyFor(army).GetComponent<AIActor>();

        if (_ai.ActiveAI())
        {
            TaskManager tasks = new TaskManager();
            tasks.Add(new SimpleCallbackTask(tasks, SelectAIAction));
            tasks.ExecuteAll();
        }
        else
        {
            BattleHelper.BattleEventManager.AddListener<CardPressedEvent>(HandleCardPressed);
            _actionPackage = new ActionPackage(card, ActionPackageType.Standard);
            BattleHelper.BattleEventManager.QueueEvent(new ActionReadyEvent(card));
        }
    }

    protected IEnumerator SelectAIAction()
    {
        float delay = PlayerPrefs.GetFloat("BATTLE_TIMING_AI_CHOICE_DELAY");
        yield return new WaitForSeconds(delay);

        // BM may be gone by the time the delay ends, and then no action is chosen.
        if (BM != null)
        {
            _actionPackage = _ai.SelectAction(BM.ActingCard);
            ExecutePackage();
        }
    }

    protected override void DoLeaveState()
    {
        BattleHelper.BattleEventManager.DetachListener<CardPressedEvent>(HandleCardPressed);
    }

    void ExecutePackage()
    {
        _executing = true;
        AbstractBattleState nextState;

        if (_actionPackage.Power == null)
        {
            GameLog.Log("[ActionSelectState] No power selected. Skipping turn.", "BATTLE");
            BattleHelper.BattleEventManager.QueueEvent(new PowerSuppressedEvent(_actionPackage.ActingCard, false));
            nextState = new EndTurnEarlyState();
        }
        else
        {
            BattleHelper.BattleEventManager.QueueEvent(new ActionReadyEvent(_actionPackage.ActingCard));
            nextState = new ActionExecuteState(_actionPackage);
        }

        BM.ChangeState(nextState);
    }

    bool HandleCardPressed(CardPressedEvent evt)
    {
        if (!_executing) // Only accept one pressed event per action.
        {
            // A press on a card whose army type differs from the acting card's picks that card as
            // the target of the acting card's standard power. A press on a same-side card asks
            // that card for a charged special power.
            if (evt.CardType != CardUtils.GetArmyType(BM.ActingCard))
            {
                // If this is an enemy card, make sure it's alive before choosing it.
                bool isAlive = evt.Card.GetComponent<Killable>().IsAlive();
                if (isAlive)
                {
                    // Clicking on enemy cards triggers their standard powers. 
                    //  (If you have an NPC card as your acting card, you need to explicitly select its special)
                    BasePower standardPower = BM.ActingCard.GetComponent<PowerSet>().GetStandardPower();
                    _actionPackage.SetPower(standardPower, PowerSelectionType.STANDARD);
                    _actionPackage.TargetCard = evt.Card;

                    ExecutePackage();
                }

            }
            else
            {
                // This is your turn. Grab a special power preferentially.
                BasePower power = evt.Card.GetComponent<PowerSet>().FindChargedSpecialPower(true);
                if (power != null)
                {
                    // The pressed card, which need not be BM.ActingCard, becomes the package's
                    // acting card.
                    _actionPackage.ActingCard = evt.Card;
                    _actionPackage.SetPower(power, PowerSelectionType.SPECIAL);

                    ExecutePackage();
                }
                else
                {
                    GameLog.Log("[ActionSelect] Clicked card but no special power available.", "BATTLE");
                    // No package is sent here, so _executing stays false and the player may press
                    // again.
                    BattleHelper.BattleEventManager.QueueEvent(new PowerSuppressedEvent(evt.Card, true));
                }
            }
        }

        return true;
    }
}
