/*
 * Runs an arena run as a chain of opponents inside one battle. The first opponent is queued and
 * recorded at construction. Each battle checkpoint after the first counts a defeated enemy,
 * records a win, and either ends the battle at MAX_ENEMIES or offers a dialog to cash out or fetch
 * the next opponent from the server. A fetched opponent is queued and recorded, current mobs are
 * precached in a coroutine, and only then does the introduction dialog appear. At completion a won
 * or lost server transaction is queued, and its callback shows the result dialog with the
 * accumulated Elo difference.
 */
using System.Collections;
using UnityEngine;
using Cytera.Core;

public class PVPArenaBattleContext : BasePVPBattleContext 
{
    PVPArenaAwardsAccumulator   _rewardsAccumulator;
    PVPOpponent                 _firstOpponent;
    
    bool                        _firstBattle = true;
    int                         MAX_ENEMIES = 5;
    
    public PVPArenaBattleContext(PVPArenaInstance pvpInstance, PVPOpponent firstOpponent) : base(pvpInstance)
    {
        _firstOpponent      = firstOpponent;
        QueueOpponent(firstOpponent);

        // The accumulator tracks opponents and results for the whole run and supplies the battle
        // count and Elo total used at completion.
        _rewardsAccumulator = new PVPArenaAwardsAccumulator( pvpInstance.GetLeague() );
        _rewardsAccumulator.RecordOpponent(firstOpponent);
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
            PVPArenaMatchWonTransaction tran = new PVPArenaMatchWonTransaction(_pvpInstance as PVPArenaInstance);
            tran.OnServerComplete = OnBattleWonTranComplete;
            GameManager.TransactionManager.QueueTransaction( tran );
        }
        else
        {
            // The final loss is recorded before BattleCount is read, so the lost transaction
            // includes the losing battle.
            this._rewardsAccumulator.RecordResult(false);
            
            PVPArenaMatchLostTransaction tran = new PVPArenaMatchLostTransaction(_pvpInstance as PVPArenaInstance, this._rewardsAccumulator.BattleCount());
            tran.OnServerComplete = OnBattleLostTranComplete;
            GameManager.TransactionManager.QueueTransaction( tran );
        }
    }

    private void OnBattleWonTranComplete(IPlayerTransaction tran)
    {
        PVPServerRewards rewards = ((tran as PVPArenaMatchWonTransaction).GetRewards());

        PVPArenaBattleWonDialog dialog = GameManager.DialogManager.ForceDialog<PVPArenaBattleWonDialog>();
        dialog.SetRewards(rewards, this._rewardsAccumulator.TotalEloDiff(), null);
    }

    private void OnBattleLostTranComplete(IPlayerTransaction tran)
    {
        PVPArenaBattleLostDialog dialog = GameManager.DialogManager.ForceDialog<PVPArenaBattleLostDialog>();
        dialog.SetTrophiesDelta(this._rewardsAccumulator.TotalEloDiff());
    }

    private bool HandleBattleCheckPoint(BattleCheckpointStartedEvent evt)
    {
        if(_firstBattle)
        {
            // The first checkpoint is the start of the first fight, so it only introduces the
            // opponent and counts nothing.
            _firstBattle = false;
            ShowOpponentDialog(_firstOpponent);
        }
        else
        {
            PVPArenaInstance arena = ((_pvpInstance as PVPArenaInstance));
            arena.GetRewards().DefeatEnemy();
            
            this._rewardsAccumulator.RecordResult(true);
            
            // With MAX_ENEMIES 5, the fifth counted defeat ends the battle without offering
            // another opponent.
            if(arena.GetRewards().DefeatedEnemies() >= MAX_ENEMIES)
            {
                EndBattleNow();
            }
            else
            {
                PVPDefeatWaveDialog dialog=GameManager.DialogManager.ForceDialog<PVPDefeatWaveDialog>();
                dialog.SetRewards(this._rewardsAccumulator);
                dialog.OnCashOut = EndBattleNow;
                dialog.OnNextOpponent = QueryNextOpponent;     // this is the real alternative to cash out
            }
        }

        return false;
    }

    protected void QueryNextOpponent()
    {
        PVPArenaMatchGetOpponentTransaction tran = new PVPArenaMatchGetOpponentTransaction(_pvpInstance);
        tran.OnServerComplete = QueueOpponentFromServer;
        GameManager.TransactionManager.QueueTransaction(tran);
    }

    protected void QueueOpponentFromServer(IPlayerTransaction tran)
    {
        PVPArenaMatchGetOpponentTransaction opTran = tran as PVPArenaMatchGetOpponentTransaction;
        PVPOpponent opponent = opTran.GetOpponent();
        this.QueueOpponent(opponent);
        
        this._rewardsAccumulator.RecordOpponent(opponent);
        
        // The precache enumerator is stepped through inside PrecacheAndShowDialog, so the dialog
        // appears only after it finishes.
        ICoroutineService coroutine = ServiceLocator.GetService<ICoroutineService>(true);
        coroutine.ProcessWork(this.PrecacheAndShowDialog(opponent));
    }
    
    protected IEnumerator PrecacheAndShowDialog(PVPOpponent opponent)
    {
        //-- Precache
        IEnumerator ie = BattleManager.Instance.PaperDollManager.PrecacheCurrentMobs();
        while(ie.MoveNext())
        {
            yield return ie.Current;
        }
    
        //-- Show the Dialog
        ShowOpponentDialog(opponent);
    }
}
