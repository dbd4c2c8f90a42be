/*
 * Runs a single-opponent revenge match: the history opponent is queued at construction, the first
 * checkpoint introduces it, and the next checkpoint ends the battle. On completion a won or lost
 * transaction is queued, followed in both cases by one that clears this opponent from battle
 * history. The result dialogs reuse the arena ones and show the opponent's fixed Elo win or loss
 * values.
 */
using Cytera.Core;

public class PVPRevengeBattleContext : BasePVPBattleContext 
{
    PVPHistoryOpponent          _revengeOpponent;
    bool                        _firstBattle = true;
    
    public PVPRevengeBattleContext(PVPRevengeInstance pvpInstance) : base(pvpInstance)
    {
        _revengeOpponent = pvpInstance.GetHistoryOpponent();
        QueueOpponent(_revengeOpponent.Opponent);
    }

    public override bool ShowLoadingScreenToTheEnd
    {
        get { return true; }
    }

    public override void DoInitActions()
    {
        BattleHelper.BattleEventManager.AddListener<BattleCheckpointStartedEvent>(HandleBattleCheckPoint);
    }

    public override void DoBattleComplete()
    {
        bool playerWon = BattleManager.Instance.DidPlayerWin();
        
        if(playerWon)
        {
            PVPRevengeMatchWonTransaction tran = new PVPRevengeMatchWonTransaction(_pvpInstance as PVPRevengeInstance);
            tran.OnServerComplete = OnBattleWonTranComplete;
            GameManager.TransactionManager.QueueTransaction( tran );
        }
        else
        {
            PVPRevengeMatchLostTransaction tran = new PVPRevengeMatchLostTransaction(_pvpInstance as PVPRevengeInstance);
            tran.OnServerComplete = OnBattleLostTranComplete;
            GameManager.TransactionManager.QueueTransaction( tran );
        }

        // Queued after the win or loss transaction, whichever outcome occurred.
        GameManager.TransactionManager.QueueTransaction( new PVPClearBattleHistoryTransaction(this._revengeOpponent));
    }

    private void OnBattleWonTranComplete(IPlayerTransaction tran)
    {
        PVPServerRewards rewards = ((tran as PVPRevengeMatchWonTransaction).GetRewards());

        //-- We recycle the dialog from the Arena, it fits perfectly
        PVPArenaBattleWonDialog dialog = GameManager.DialogManager.ForceDialog<PVPArenaBattleWonDialog>();
        // The trophy figure comes from the opponent's precomputed EloWin rather than from the
        // server rewards.
        dialog.SetRewards(rewards, this._revengeOpponent.Opponent.EloWin, null);
    }

    private void OnBattleLostTranComplete(IPlayerTransaction tran)
    {
        //-- We recycle the dialog from the Arena, it fits perfectly
        PVPArenaBattleLostDialog dialog = GameManager.DialogManager.ForceDialog<PVPArenaBattleLostDialog>();
       
        dialog.SetTrophiesDelta(this._revengeOpponent.Opponent.EloLoss);
    }

    private bool HandleBattleCheckPoint(BattleCheckpointStartedEvent evt)
    {
        if(_firstBattle)
        {
            _firstBattle = false;
            ShowOpponentDialog(_revengeOpponent.Opponent);
        }
        else
        {
            // Any checkpoint after the first means the one opponent is beaten, so the battle ends
            // there.
            EndBattleNow();
        }

        return false;
    }
}
