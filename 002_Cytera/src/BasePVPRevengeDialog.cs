/*
 * Shows a past PVP opponent and lets the player clear that battle history, start a revenge fight
 * or close. SetOpponent stores the opponent and has the subclass draw it, and the clear and fight
 * handlers both use that stored opponent, so it must be set first.
 */
using Cytera.Valrevex.Common;
using UnityEngine;

public abstract class BasePVPRevengeDialog : BaseStandardDialog
{
    protected PVPHistoryOpponent _opponent;

    protected abstract void DrawOpponent();

    private bool _fightEnabled = true;

    public void SetOpponent(PVPHistoryOpponent opponent)
    {
        _opponent = opponent;
        DrawOpponent();
    }

    public void HandleClear()
    {
        // The clear transaction is queued and the dialog closes at once, without waiting for the
        // transaction's result.
        GameManager.TransactionManager.QueueTransaction(new PVPClearBattleHistoryTransaction(_opponent));
        CloseDialog(true);
    }

    public void HandleFight()
    {
        if (_fightEnabled)
        {
            // Further fight taps are ignored until the launch router calls ResetUIState, which
            // re-enables fighting and shows the dialog again.
            _fightEnabled = false;
            PVPRevengeInstance revenge = new PVPRevengeInstance(_opponent);
            GameManager.Player.SquadManager().ClearBattleSquad();
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPLaunchRouterState(revenge, ResetUIState)));
        }
    }


    public void HandleClose()
    {
        CloseDialog(true);
    }

    private void ResetUIState()
    {
        _fightEnabled = true;
        Show();
    }
}
