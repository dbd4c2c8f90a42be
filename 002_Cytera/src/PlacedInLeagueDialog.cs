/*
 * Announces the player's league placement or promotion from a LeaguePromotionMessage.
 * SetDialogInfo fills the title, icon, trophy range and bonus labels. It and OnEnable both call
 * TryShowRewards, so rewards appear once, whichever comes last: setting the info or the dialog
 * becoming active.
 */
using System.Collections;
using System.Collections.Generic;
using Cytera.MobileNetwork;
using UnityEngine;

public class PlacedInLeagueDialog : BaseStandardDialog
{
	public LeagueUpgradeComponent DialogComp;
	
	private LeaguePromotionMessage _promoteMessage;
	
	private LeagueInstance _placedLeague;

	/// <summary>
	/// Never reset, so rewards show at most once per instance even if SetDialogInfo is called
	/// again.
	/// </summary>
	private bool _shownRewards;
	
	public override bool BackButtonClosesDialog
	{
		get
		{
			return true;
		}
	}
	
	
	private void Awake()
	{
		_prefab = LoadDialogPrefab("Dialog/LeagueUpgradeDialog");
		_comp = _prefab.GetComponentInChildren<LeagueUpgradeComponent>();
		DialogComp = _comp as LeagueUpgradeComponent;
		DialogComp.SingleButtonWidget.SetHandler(OnCloseClicked);
	}


	public void SetDialogInfo(LeaguePromotionMessage promoteMsg)
	{
		_promoteMessage = promoteMsg;
		// The result is used below without a null check, so NewLeague must name a league
		// PVPManager can find.
		_placedLeague = GameManager.Player.PVPManager().GetLeague(promoteMsg.NewLeague);

		// An empty or null PreviousLeague means a first placement; anything else is a promotion.
		string titleTextKey = string.IsNullOrEmpty(promoteMsg.PreviousLeague) ? "LEAGUE_UPGRADE_PLACED_TITLE" : "LEAGUE_UPGRADE_PROMOTE_TITLE";
		DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetText(titleTextKey, true));
		NGUITextureUtils.ReplaceTexture(DialogComp.leagueIcon, new Cytera.Core.TextureResourceId(_placedLeague.GetImage(), "LeagueImages", Cytera.Core.TextureResourceId.Size.Normal));
		DialogComp.leagueLabelBig.text = _placedLeague.GetName();
		// Shows the official range as, for example, "1200 - 1499" for a bottom of 1200 and a top
		// of 1499.
		DialogComp.leagueTrophyRangeLabel.text = string.Format("{0} - {1}", _placedLeague.OfficialBottom, _placedLeague.OfficialTop);
		
		string battles = _placedLeague.MaxBattles.ToString();
		string bounties = _placedLeague.GetMaxBattleBounties().ToString();
		string bonus = _placedLeague.GetPrettyCreditFactorBonus();
		
		DialogComp.battlesLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("LEAGUE_UPGRADE_PUSH_LUCK", "PVPBattles", battles);
		DialogComp.bountiesExtraLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("LEAGUE_UPGRADE_BONUS_BOUNTIES", "PVPBountyBonus", bounties);
		DialogComp.bonusLabel.text = GameManager.TextManager.GetTextByKeyWithReplacedToken("LEAGUE_UPGRADE_BONUS_PERCENT", "PVPBonus", bonus);

		TryShowRewards();
	}

	private void OnEnable()
	{
		TryShowRewards();
	}

	private void TryShowRewards()
	{
		// only do this if the dialog is open, the panel is enabled, and the rewards have not been shown already
		if (gameObject.activeInHierarchy && !_shownRewards && _promoteMessage != null)
		{
			_shownRewards = true;
			// With no rewards, the container is hidden and no coroutine starts.
			var exist = _promoteMessage.DisplayRewards.Count > 0;
			DialogComp.rewardsContainer.SetActive(exist);
			if (exist)
			{
				StartCoroutine(WaitThenShowRewards(_promoteMessage.DisplayRewards));
			}
		}
	}

	private IEnumerator WaitThenShowRewards(List<IRewardablePlayerChange> rewards)
	{
		// Waits one frame after the container is activated before the rewards frame fills it.
		yield return null;
		DialogComp.rewardsFrame.SetAndShowRewards(rewards);
	}

	private void OnCloseClicked()
	{
		CloseDialog(true);
	}
}
