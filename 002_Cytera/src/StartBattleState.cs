/*
 * Opens the battle: it applies the saved battle speed from PlayerPrefs and moves straight to
 * StartTurnState. It is valid only while BM's current state is inactive.
 */
using Cytera.Core;
using UnityEngine;

public class StartBattleState : AbstractBattleState
{
    public StartBattleState()
    {
    }

    protected override bool CheckForDeath
    {
        get { return false; }
    }

    protected override bool CheckEndState
    {
        get { return false; }
    }

    public override bool ValidState()
    {
        return !BM.CurrentStateActive();
    }

    protected override void DoEnterState()
    {
        BattleSpeedSettings.SetBattleSpeedFromSliderValue(PlayerPrefs.GetFloat("PLAYER_SETTINGS_BATTLE_SPEED"));

        BM.ChangeState(new StartTurnState());
    }
}
