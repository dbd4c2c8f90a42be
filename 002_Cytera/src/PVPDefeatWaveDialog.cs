/*
 * Shows the result screen after a won PVP arena battle, where the player either cashes out or
 * moves on to the next opponent. Awake loads the prefab and binds the component, and Start wires
 * the two buttons. SetRewards must be called with the accumulated rewards. It fills the text, the
 * five battle slots and the lock on the next-opponent button, and logs analytics. Both button
 * handlers share the _buttonsActive flag, so only the first click after SetRewards closes the
 * dialog and fires a callback.
 */
using UnityEngine;

public class PVPDefeatWaveDialog : BaseStandardDialog
{
	public PVPArenaDefeatWaveDialogComponent		DialogComp;	    
	public OnCompleteDelegate		        OnCashOut;
	public OnCompleteDelegate		        OnNextOpponent;
    private PVPArenaAwardsAccumulator       _rewards;
    /// <summary>
    /// Guards against a second button press. SetRewards resets it to true, so a reused dialog
    /// accepts input again.
    /// </summary>
    private bool _buttonsActive = true;

    public PVPDefeatWaveDialog()
	{
		
	}

    private void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/PVP/PVPArenaDefeatWaveDialog");
		_comp = _prefab.GetComponentInChildren<PVPArenaDefeatWaveDialogComponent>();
		DialogComp = _comp as PVPArenaDefeatWaveDialogComponent;
	}
	
	private void Start()
	{
		DialogComp.LeftButtonWidget.SetHandler(CashOut);
		DialogComp.RightButtonWidget.SetHandler(NextOpponent);
	}
    
	public void SetRewards(PVPArenaAwardsAccumulator rewards)
	{	
        _buttonsActive = true;
		_rewards = rewards;
		SetDialogText();
        LogAnalytics();
	}
	
	private void SetDialogText()
	{
		// Nothing is drawn until Awake has loaded the prefab and SetRewards has supplied rewards.
		if (_prefab != null && _rewards != null)
		{
			DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_WAVE_TITLE_WON", "BattleNum", _rewards.BattleCount().ToString()));
			
			int bounties = _rewards.TotalPVPMoney();
			DialogComp.BountiesWonAmount.text = string.Format("x {0}", bounties);
			DialogComp.DisclaimerCaption.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_WAVE_DISCLAIMER_TEXT", "TrophyCount", bounties.ToString());
			DialogComp.TrophiesWonAmount.text = string.Format("x {0}", _rewards.TotalEloDiff());

            // With no current league the cap stays at 1, so a single won battle already locks the
            // next-opponent button.
            int battleNum = 1; // default to Bronze number of battles
		    LeagueInstance league = GameManager.Player.PVPManager().GetCurrentLeague();
		    if (league != null)
		    {
		        battleNum = league.MaxBattles;
		        NGUITextureUtils.ReplaceTexture(DialogComp.LeagueBadge, new Cytera.Core.TextureResourceId(league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
		    }

            // Each slot gets its fixed index from 1 to 5, the battle cap and the same rewards.
            DialogComp.BattleComponent1.Activate(1, battleNum, _rewards);
		    DialogComp.BattleComponent2.Activate(2, battleNum, _rewards);
		    DialogComp.BattleComponent3.Activate(3, battleNum, _rewards);
		    DialogComp.BattleComponent4.Activate(4, battleNum, _rewards);
		    DialogComp.BattleComponent5.Activate(5, battleNum, _rewards);			

			// Example: with MaxBattles 5 and 5 battles won, the next-opponent button is locked and
			// only cash out remains. With 3 won it stays unlocked.
			if (_rewards.BattleCount() >= battleNum)
			{
				DialogComp.RightButtonWidget.SetLock(true);
			}
			else
			{
				DialogComp.RightButtonWidget.SetLock(false);
			}
		}
	}
	
	private void LogAnalytics()
	{
		if (_rewards != null)
		{
			GameAnalytics.LogPVPWinBattle(_rewards.BattleCount());
		}
	}
	
	private void CashOut()
	{
		if (_buttonsActive)
		{
			_buttonsActive = false;
			// The dialog is asked to close before the callback runs.
			CloseDialog(false);
		
			if (OnCashOut != null)
			{
				OnCashOut();
			}
		}
	}
	
	private void NextOpponent()
	{
		if (_buttonsActive)
		{
			_buttonsActive = false;
			CloseDialog(false);
		
			if (OnNextOpponent != null)
			{
				OnNextOpponent();
			}
		}
	}
	
	/// <summary>
	/// Returns true and calls neither handler, so the back button neither cashes out nor moves to
	/// the next opponent.
	/// </summary>
	public override bool HandleBackButton(BackButtonEvent evt)
	{
		return true;
	}
}
