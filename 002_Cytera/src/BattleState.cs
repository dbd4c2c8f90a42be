/*
 * Base of the battle state machine, plus the state that carries out a chosen power.
 * AbstractBattleState.EnterState can first check for recent deaths and for a finished wave or
 * battle, each gated by an overridable flag, and calls the subclass's DoEnterState only if the
 * battle-over check left _activeState true. Subclasses move on by calling AdvanceState, which runs
 * their DoAdvanceState coroutine, usually ending in BM.ChangeState. ActionExecuteState runs the
 * package's power and routes target requests either to the AI or to player presses. It returns to
 * ActionSelectState on a cancel or an unavailable power, and moves to EndTurnState once rendering
 * completes, holding for a minimum time.
 */
using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

public abstract class AbstractBattleState
{
    /// <summary>
    /// CheckBattleOver sets this; while it is false, EnterState skips DoEnterState.
    /// </summary>
    protected bool _activeState = true;

    /// <summary>
    /// Both checks default to off; a state overrides them to run the death and battle-over checks
    /// on entry.
    /// </summary>
    protected virtual bool CheckForDeath
    {
        get { return false; }
    }
    
    protected virtual bool CheckEndState
    {
        get { return false; }
    }

    public bool ActivateState
    {
        get { return _activeState;  }
    }

    public void EnterState()
    {
        if (CheckForDeath)
            CheckRecentDeath();
        
        if (CheckEndState)
            CheckBattleOver();
        
        if( _activeState )
            DoEnterState();
    }

    public void LeaveState()
    {
        DoLeaveState();
    }

    protected virtual void DoEnterState() { }
    protected virtual void DoLeaveState() { }

    public virtual bool ValidState() { return true; }

    public virtual void Heartbeat() { }

    public void CheckRecentDeath()
    {
        SquadUtils.CheckRecentDeath(BM.GetCurrentSquadFor(ArmyType.NPC));
        SquadUtils.CheckRecentDeath(BM.GetCurrentSquadFor(ArmyType.PLAYER));
    }

    public void CheckBattleOver()
    {
        BaseEvent evt = null;

        // Precedence: a dead NPC squad, or one with no activated card, ends the wave before the
        // player squad is looked at. So if both squads are dead the event is EndBattleWaveEvent,
        // not PlayerSquadDeadEvent.
        if (!SquadUtils.IsAlive(BM.GetCurrentSquadFor(ArmyType.NPC)))
        {
            evt = new EndBattleWaveEvent();
        }
        else if (!SquadUtils.HasActivated(BM.GetCurrentSquadFor(ArmyType.NPC)))
        {
            evt = new EndBattleWaveEvent();
        }
        else if (!SquadUtils.IsAlive(BM.GetCurrentSquadFor(ArmyType.PLAYER)))
        {
            evt = new PlayerSquadDeadEvent();
        }

        if (evt != null)
        {
            GameLog.Log("[BattleState.CheckBattleOver] Wave or Battle is over. Queue event " + evt.GetType().ToString(), "BATTLE");
            BattleHelper.BattleEventManager.QueueEvent(evt);
        }

        // Queuing any end event leaves _activeState false, so this state's DoEnterState will not
        // run.
        _activeState = (evt == null);
    }

    protected void AdvanceState()
    {
        // DoAdvanceState runs as a coroutine, so its steps after the first yield happen later than
        // this call.
        ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DoAdvanceState());
    }
    
    protected virtual IEnumerator DoAdvanceState()
    {
        // Reached only by a state that calls AdvanceState without overriding this method.
        GameLog.LogError("[AbstractBattleState] I bet you meant to implement this method in your state, didn't you?");
        yield return null;
    }

    protected BattleManager BM { get { return BattleManager.Instance; } }
    protected BaseBattleContext BattleContext { get { return BM.BattleContext();} }
}


public class ActionExecuteState : AbstractBattleState
{
    ActionPackage _actionPackage;

    /// <summary>
    /// Filled from TargetRequiredEvent on the player path; pressed cards are checked against it.
    /// </summary>
    List<GameObject> _validTargets = new List<GameObject>();

    /// <summary>
    /// Time.time when the power started; HandleRenderPhaseComplete uses it to enforce the minimum
    /// turn length.
    /// </summary>
    float _actionStartedTime;
    
    public ActionExecuteState(ActionPackage action)
    {
        _actionPackage = action;
    }

    protected override void DoEnterState()
    {
        // These four listeners are registered before the power is executed and are detached in
        // DoLeaveState.
        BattleHelper.BattleEventManager.AddListener<TargetRequiredEvent>(HandleTargetRequired);
        BattleHelper.BattleEventManager.AddListener<PowerUnavailableEvent>(HandlePowerUnavailable);
        BattleHelper.BattleEventManager.AddListener<CancellPowerEvent>(HandlePowerCancelled);
        BattleHelper.BattleEventManager.AddListener<RenderPhaseCompleteEvent>(HandleRenderPhaseComplete);

        if (_actionPackage.Power == null)
        {
            GameLog.LogError("[ActionExecuteState] No power to execute.");
            // With no power to run, ActionCompleteEvent is queued instead and _actionStartedTime
            // is left unset.
            BattleHelper.BattleEventManager.QueueEvent(new ActionCompleteEvent());
        }
        else
        {
            GameLog.Log("[ActionExecute] Executing power " + _actionPackage.Power.Prototype().powerName, "BATTLE");

            _actionStartedTime = Time.time;
            _actionPackage.Power.ExecutePower(_actionPackage.TargetCard);
        }
    }
    
    protected override void DoLeaveState()
    {
        BattleHelper.BattleEventManager.DetachListener<TargetRequiredEvent>(HandleTargetRequired);
        BattleHelper.BattleEventManager.DetachListener<PowerUnavailableEvent>(HandlePowerUnavailable);
        BattleHelper.BattleEventManager.DetachListener<CancellPowerEvent>(HandlePowerCancelled);
        BattleHelper.BattleEventManager.DetachListener<RenderPhaseCompleteEvent>(HandleRenderPhaseComplete);
        // The back, press and target-acquired listeners are added only on the player target path
        // but are detached here unconditionally, which covers a state change during target
        // selection.
        GameManager.DetachListener<BackButtonEvent>(HandleBackButton);
        BattleHelper.BattleEventManager.DetachListener<CardPressedEvent>(HandleCardPressed);
        BattleHelper.BattleEventManager.DetachListener<TargetAcquiredEvent>(HandleTargetAcquired);
    }

    bool HandleRenderPhaseComplete(RenderPhaseCompleteEvent evt)
    {
        float minPhaseTime = PlayerPrefs.GetFloat("BATTLE_TIMING_MINIMUM_END_TURN");
        float timePassed = Time.time - _actionStartedTime;
        // Example: with a 1.5 s minimum and 0.4 s elapsed, timeToWait is 1.1 s and WaitThenAdvance
        // delays the move to EndTurnState. With 2 s elapsed the value is negative and the change
        // is immediate.
        float timeToWait = minPhaseTime - timePassed;
        if (timeToWait > 0)
        {
            ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(WaitThenAdvance(timeToWait));
        }
        else
        {
            BM.ChangeState(new EndTurnState());
        }
        return false;
    }

    IEnumerator WaitThenAdvance(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        BM.ChangeState(new EndTurnState());
    }

    bool HandleTargetRequired(TargetRequiredEvent evt)
    {
        ArmyType armyType = CardUtils.GetArmyType(_actionPackage.ActingCard);
        AIActor ai = BM.GetArmyFor(armyType).GetComponent<AIActor>();
        if (ai.ActiveAI())
        {
            ai.SelectTargets(evt);
        }
        else
        {
            // Selecting the target for this effect.
            GameManager.AddListener<BackButtonEvent>(HandleBackButton, EventManager.Priority.HIGH);
            BattleHelper.BattleEventManager.AddListener<CardPressedEvent>(HandleCardPressed);
            BattleHelper.BattleEventManager.AddListener<TargetAcquiredEvent>(HandleTargetAcquired);
            _validTargets = evt.ValidTargets();
        }
        return false;
    }

    bool HandleTargetAcquired(TargetAcquiredEvent evt)
    {
        // Selection is over, so the targets are cleared and the three selection listeners are
        // dropped; later presses are ignored.
        _validTargets.Clear();
        BattleHelper.BattleEventManager.DetachListener<CardPressedEvent>(HandleCardPressed);
        BattleHelper.BattleEventManager.DetachListener<TargetAcquiredEvent>(HandleTargetAcquired);
        GameManager.DetachListener<BackButtonEvent>(HandleBackButton);
        return false;
    }

    bool HandleBackButton(BackButtonEvent evt)
    {
        CancelPower();
        return true;
    }

    bool HandlePowerCancelled(CancellPowerEvent evt)
    {
        CancelPower();
        return false;
    }

    void CancelPower()
    {
        // Cancelling returns to a new ActionSelectState, so the choice of power starts over.
        BattleHelper.BattleEventManager.QueueEvent(new ActionCancelledEvent());
        if (BM != null)
        {
            BM.ChangeState(new ActionSelectState());
        }
    }

    bool HandlePowerUnavailable(PowerUnavailableEvent evt)
    {
        BattleHelper.BattleEventManager.QueueEvent(new ActionCancelledEvent());
        BM.ChangeState(new ActionSelectState());
        return false;
    }

    bool HandleCardPressed(CardPressedEvent evt)
    {
        // A target is removed once picked, so each valid target can be selected only once; presses
        // on other cards do nothing.
        if (_validTargets.Contains(evt.Card))
        {
            _validTargets.Remove(evt.Card);
            BattleHelper.BattleEventManager.QueueEvent(new TargetSelectedEvent(evt.Card));
        }

        return true;
    }
}
