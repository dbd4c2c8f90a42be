/*
 * Drives the PvP main screen. DoStart wires every button once. Activate rebuilds the screen from
 * the player's PVPManager: it picks the welcome, league or no-league container by level and
 * league, then refreshes the name, wins, bounties, shields and revenge notice. Update then polls
 * once per real-time second to refresh the season end label and the shield countdown. Most clicks
 * pass through CheckValidLevel and navigate by queuing a ChangeUIStateEvent; fight, rename and
 * revenge hand over ResetUIState so the flow can return through a fresh PVPMainState.
 */
using System;
using UnityEngine;
using Cytera.Motorcity.Fuel.Item;
using Cytera.Valrevex.Common;

public class NewPVPMainFrame : ActivatableIDMonoBehavior
{
	/// <summary>
	/// Seconds of real time between polls in Update; realtimeSinceStartup is not affected by the
	/// time scale.
	/// </summary>
	private const float UPDATE_CHECK_INTERVAL = 1f;
	
	public GameObject WelcomeContainer;
	public GameObject LeagueContainer;
	public GameObject NoLeagueContainer;
	public GameObject ClanPlaceholder;
	//===========================
	//User Info
	//===========================
	public UILabel UserName;
	public UILabel UserWinsNum;
	public UILabel UserBattlesNum;
	public ButtonWidgetAdapter ChangeNameButton;
	
	//===========================
	//User Bounties
	//===========================
	public ButtonWidgetAdapter RewardsButton;
	public UILabel BattleCaptionCost;
	public ButtonWidgetAdapter BattleButton;
	
	//===========================
	//User League
	//===========================
	public UITexture UserLeagueIcon;
	public UILabel UserTrophiesNum;
	public UILabel UserNextTrophiesNum;
	public UILabel LeagueTierName;
	public UILabel LeagueEndTime;
	public UILabel LeagueCurrentBoostNum;
	public UILabel LeagueNextBoostNum;
	public ButtonWidgetAdapter LeagueButton;
	public ButtonWidgetAdapter ViewRewardsButton;
	
	//===========================
	//No League Info
	//===========================
	public UILabel NoLeagueEndTime;
	/// <summary>
	/// Points to LeagueEndTime or NoLeagueEndTime, whichever the last Activate that passed the
	/// level check picked; Update writes the season end text into it and writes nothing while it is
	/// null.
	/// </summary>
	private UILabel _endTimeUpdateLabel;
	
	//===========================
	//Pools Info
	//===========================
	public UILabel UserBountiesNum;

	//===========================
	//Shields
	//===========================
	public UILabel ShieldStateLabel;
	public UILabel ShieldCountdownLabel;
	public UILabel ShieldHintLabel;
	public ButtonWidgetAdapter ShieldButtonAdapter;

	//===========================
	//Revenge
	//===========================
	public GameObject RevengeContainer;
	public TabbedButtonWidgetAdapter RevengeAdapter;
	public NotificationController RevengeNotif;
	private float _nextUpdateTime;
	/// <summary>
	/// Cached result of the last shield check; Update re-checks only while it is true, so shields
	/// gained later show only after DrawShields runs again.
	/// </summary>
	private bool _shieldsActive;
	/// <summary>
	/// Cleared by OnClickFight to block a second launch; only Activate sets it back.
	/// </summary>
	private bool _fightEnabled = true;
	private bool _allowRename = true;
	
	private PVPManager pvpManager { get { return GameManager.Player.PVPManager(); } }
	
	protected override void DoAwake()
	{
		// Fills the MinPVPLevel token from the MinimumPVPLevel prop so texts using that token can
		// show it.
		GameManager.TextManager.SetTokenValue("MinPVPLevel", GameManager.DataManager.GetProp("MinimumPVPLevel"));
	}
	
	protected override void DoStart()
	{
		RewardsButton.SetHandler( new GenericClickHandler(OnClickBounties));
		ChangeNameButton.SetHandler( new GenericClickHandler(OnClickRename) );
		
		BattleCaptionCost.text = ""+GameManager.DataManager.GetProp("PVPEnergyCost");
		BattleButton.SetHandler( new GenericClickHandler(OnClickFight) );
		
		RevengeAdapter.SetHandler( new GenericClickHandler(OnClickRevenge) );
		ShieldButtonAdapter.SetHandler( new GenericClickHandler(OnClickShields));
		
		ViewRewardsButton.SetHandler( new GenericClickHandler(OnClickViewRewards) );
		 //FEATURE_ENABLE_LEADERBOARDS
        if(Cytera.Core.Configure.GetBool("FEATURE_ENABLE_LEADERBOARDS",false))
        {
            // With the leaderboards flag off, which is its default here, the league button is
            // hidden and gets no handler.
            LeagueButton.gameObject.SetActive(true);
	        LeagueButton.SetHandler( new GenericClickHandler(OnClickLeagueInfo) );
        }
        else
        {
            LeagueButton.gameObject.SetActive(false);
        }
	}

	public override void Activate ()
	{
		_fightEnabled = true;
		// Rename needs both NetworkUtils' CanRenameUser and the config flag, which defaults to
		// false.
		_allowRename = NetworkUtils.Instance.CanRenameUser && Cytera.Core.Configure.GetBool("FEATURE_ENABLE_RENAME_USER",false);
		ChangeNameButton.gameObject.SetActive(_allowRename);
		// Runs before the level check, so shield labels are set even for players below the minimum
		// level.
		DrawShields();
		// Below the minimum level only the welcome container shows, and the end-time label is not
		// reassigned.
		if(CheckValidLevel())
		{
			WelcomeContainer.SetActive (false);
			
			LeagueInstance league = pvpManager.GetCurrentLeague();
			if(league != null)
			{
				LeagueContainer.SetActive(true);
				NoLeagueContainer.SetActive(false);
				SetLeagueInfo(league);
			}
			else
			{
				LeagueContainer.SetActive(false);
				NoLeagueContainer.SetActive(true);
				SetNoLeagueInfo();
			}
			
			if(pvpManager.CanShowHistory())
			{
				RevengeContainer.SetActive(true);
				UpdateRevengeData();
			}
			else
			{
				RevengeContainer.SetActive(false);
			}
		}
		else
		{
			WelcomeContainer.SetActive (true);
			RevengeContainer.SetActive(false);
			LeagueContainer.SetActive(false);
			NoLeagueContainer.SetActive(false);
		}
			
		UserName.text = NetworkUtils.Instance.UserName;
		
		SetBountiesInfo();
		UserWinsNum.text = pvpManager.GetSeasonWins().ToString();
		// Battles are wins plus losses, e.g. 7 wins and 3 losses display 10.
		UserBattlesNum.text = (pvpManager.GetSeasonWins() + pvpManager.GetSeasonLosses()).ToString();
		if(pvpManager.RecentHistoryCount() > 0)
		{
		 	GameManager.DialogManager.QueueDialog<PVPRecentHistoryDialog>();
		}
	}
	
	private void SetLeagueInfo(LeagueInstance league)
	{
		UserLeagueIcon.ReplaceTexture (new Cytera.Core.TextureResourceId (league.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal));
		LeagueTierName.text = league.GetName();
		UserTrophiesNum.text = pvpManager.GetTrophyCount().ToString();
		// Both boost labels come from the same PVP_MAIN_LOOT_BONUS text, so each must be read
		// right after its LeagueBonusValue token is set: the current bonus first, then the next
		// league's bonus or "--".
		GameManager.TextManager.SetTokenValue("LeagueBonusValue", league.GetPrettyCreditFactorBonus());
		LeagueCurrentBoostNum.text = GameManager.TextManager.GetText("PVP_MAIN_LOOT_BONUS");
		
		//next league
		LeagueInstance next = LeagueHelper.GetNextLeague(league.LeagueId);
		// When GetNextLeague returns null, both the promotion target and the next bonus show "--".
		if(next == null)
		{
			UserNextTrophiesNum.text = "--";
			GameManager.TextManager.SetTokenValue("LeagueBonusValue","--");
		}
		else
		{
			// The target shown is the current league's PromotionAt, not a value taken from the
			// next league.
			UserNextTrophiesNum.text = league.PromotionAt.ToString();
			GameManager.TextManager.SetTokenValue("LeagueBonusValue", next.GetPrettyCreditFactorBonus());
			
		}
		LeagueNextBoostNum.text = GameManager.TextManager.GetText("PVP_MAIN_LOOT_BONUS");
		
		_endTimeUpdateLabel = LeagueEndTime;
	}
	
	private void SetNoLeagueInfo()
	{
		_endTimeUpdateLabel = NoLeagueEndTime;
	}
	
	
	
	
	private void SetBountiesInfo()
	{
		UserBountiesNum.text = GameManager.Player.CurrencyManager().PvpMoney.ToString();
	}
	
	

	
	private void UpdateRevengeData()
	{
		// Reads the count stored under the "revenge" key; the bubble shows only when it is above
		// zero.
		int count = GameManager.Player.NotifManager().GetNotif("revenge");
		RevengeNotif.label.text = "" + count;
		if(count > 0)
		{
			RevengeNotif.NotificationContainer.SetActive(true);
		}
		else if(RevengeContainer.activeSelf)
		{
			RevengeNotif.NotificationContainer.SetActive(false);
		}
		
	}
	
	//===========================
	//Shields
	//===========================
	private void DrawShields()
	{
		_shieldsActive = pvpManager.ShieldsRemaining() > 0;
		if(_shieldsActive)
		{
			ShieldStateLabel.text = GameManager.TextManager.GetText("PVP_MAIN_SHIELDS_ONLINE_CAPTION");
			ShieldStateLabel.color = Color.green;
			UpdateShieldTime();
		}
		else
		{
			ShieldStateLabel.text = GameManager.TextManager.GetText("PVP_MAIN_SHIELDS_OFFLINE_CAPTION");
			ShieldStateLabel.color = Color.red;
			ShieldCountdownLabel.text = string.Empty;
		}
		ShieldCountdownLabel.gameObject.SetActive(_shieldsActive);
		ShieldHintLabel.gameObject.SetActive(!_shieldsActive);
	}
	
	
	//===========================
	//Update
	//===========================
	void Update()
	{
		if(_nextUpdateTime < Time.realtimeSinceStartup)
		{
			_nextUpdateTime = Time.realtimeSinceStartup + UPDATE_CHECK_INTERVAL;
			
			//we need an end date
			if(_endTimeUpdateLabel != null)
			{
				_endTimeUpdateLabel.text = pvpManager.GetSeasonEndTimeText();
			}
			
			if(_shieldsActive)
			{
				// Only an on-to-off change is caught here: the expiry text is queued once, and
				// DrawShields switches the labels to offline, after which _shieldsActive stays
				// false.
				_shieldsActive = pvpManager.ShieldsRemaining() > 0;
				if(_shieldsActive)
				{
					UpdateShieldTime();
				}
				else
				{
					 GameManager.EventManager.QueueEvent(new FullScreenTextEvent("SHIELDS_EXPIRED",FlyText.Style.BONUS));
					 DrawShields();
				}
			}
		}
	}
	
	private void UpdateShieldTime()
	{
		// Treats the remaining value as seconds. Hours use TotalHours truncated, so days fold into
		// hours; minutes are dropped when zero, and seconds always appear. Example: 3725 gives 1
		// hour, 2 minutes, 5 seconds, and 90065 gives 25 hours, 1 minute, 5 seconds.
		TimeSpan span = new TimeSpan(0,0,pvpManager.ShieldsRemaining());
		string timeLeft = string.Format("{0}: {1}{2}{3}", GameManager.TextManager.GetTextByKey("PVP_MAIN_TIME_REMAINING"),
			span.TotalHours >= 1 ? string.Format("{0} {1} ", ((int)span.TotalHours).ToString(), GameManager.TextManager.GetTextByKey("TIME_HOURS")) : string.Empty,
			span.Minutes > 0 ? string.Format("{0} {1} ", span.Minutes.ToString(), GameManager.TextManager.GetTextByKey("TIME_MINUTES")) : string.Empty,
			string.Format("{0} {1} ",span.Seconds.ToString(), GameManager.TextManager.GetTextByKey("TIME_SECONDS")));
		ShieldCountdownLabel.text = timeLeft;
	}
	
	//===========================
	//Input
	//===========================
	private void OnClickShields()
	{
		if (CheckValidLevel(true))
		{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.ShieldsShop), false));
		}
		
	}
	
	private void OnClickFight()
	{
		// Disabling fight first makes further clicks do nothing until Activate runs again; the
		// battle squad is cleared and a fresh arena instance goes to the launch router together
		// with ResetUIState.
		if(_fightEnabled && CheckValidLevel(true))
		{
			_fightEnabled = false;
			PVPArenaInstance instance = new PVPArenaInstance();
			GameManager.Player.SquadManager().ClearBattleSquad();
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPLaunchRouterState(instance, ResetUIState), false));
		}
	}
	
	//FEATURE_ENABLE_LEADERBOARDS
	private void OnClickLeagueInfo()
	{
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new LeaderboardMainContext(), false));
	}
	
	private void OnClickBounties()
	{
		if (CheckValidLevel(true))
		{
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(StoreType.BountyShop), false));
		}
	}
	
	private void OnClickRename()
	{
		if(_allowRename && CheckValidLevel(true))
		{
			// Once the dialog reports a name change, the main state is rebuilt so the new name
			// shows.
			RenameUserDialog dlg = GameManager.DialogManager.ForceDialog<RenameUserDialog>();
			dlg.OnNameChanged = ResetUIState;
		}
	}
	
	private void OnClickViewRewards()
	{
		LeagueHelper.ShowLeagueRewardDialog();
	}
	
	private void OnClickRevenge()
	{
		GameManager.DialogManager.ForceDialog<PVPRevengeDrawerDialog>().OnComplete = ResetUIState;
	}
	
	private void ResetUIState()
	{
		// Queues a new PVPMainState, whose EnterState calls Activate on the main frame again.
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), true));
	}
	
	private bool CheckValidLevel(bool notify = false)
		{
		// Returns false when the player level is below the MinimumPVPLevel prop, e.g. with a
		// minimum of 10, level 9 fails and level 10 passes. With notify set, a bubble shows
		// PVP_MIN_LEVEL with the MinPVPLevel token replaced by the minimum.
		int min = GameManager.DataManager.GetPropAsInt("MinimumPVPLevel");
		if(GameManager.Player.Level < min)
		{
			if(notify)
			{
				TextFXManager.BubbleText(GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_MIN_LEVEL","MinPVPLevel", min.ToString()), "Card_c3po_Tier1", 2f, 3f, string.Empty, string.Empty, false, null);
			}
			return false;
		}
		return true;
	}
}
