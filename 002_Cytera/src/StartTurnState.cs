/*
 * Begins each turn: it clears BM.ActingCard, advances the turn manager and announces the acting
 * player. It then waits a player- or AI-specific delay before moving to CardSelectState.
 */
using System.Collections;
using Cytera.Core;
using UnityEngine;

public class StartTurnState : AbstractBattleState 
{
	public StartTurnState()
	{
	}

    /// <summary>
    /// Both entry checks are on, so deaths and the end of a wave or battle are tested before a turn
    /// starts. If the battle is over, DoEnterState does not run.
    /// </summary>
    protected override bool CheckForDeath
    {
        get { return true; }
    }

    protected override bool CheckEndState
    {
        get { return true; }
    }

    protected override void DoEnterState()
    {
        BM.ActingCard = null;
        BM.GetTurnManager().AdvanceTurn();

        BattleHelper.BattleEventManager.QueueEvent(new StartTurnEvent(BM.GetTurnManager().GetActingPlayer()));

        AdvanceState();
    }

    protected override IEnumerator DoAdvanceState()
    {
        ITurnManager TM = BattleManager.Instance.GetTurnManager();

		string key = (TM.IsPlayerTurn() ? "BATTLE_TIMING_START_TURN" : "BATTLE_TIMING_START_TURN_AI");
        yield return new WaitForSeconds( PlayerPrefs.GetFloat(key) );

        BM.ChangeState(new CardSelectState());
    }
}
