using UnityEngine;

// This creatres the base cards for the Mission continue screen to show after a level exhaust loss
public class MissionContinueFrame : RewardDisplayFrame
{
	
	/// <summary>
	/// titleAdapter is not referenced in this class.
	/// </summary>
	public TitleWidgetAdapter titleAdapter;
	public Transform _LoseCreditsContainer = null;
	public UILabel _LoseCreditsAmount = null;

	public void Activate(PVEBattleContext context)
	{
		MissionRewards rewards = context.GetMissionRewards();

		// Battle rewards are generated here from the current treasures before they are displayed.
		rewards.GenerateBattleRewards(BattleManager.Instance.LootManager.Treasures);

		SetRewards(rewards.DisplayRewards);

		// The grid position is saved before ShowRewards and restored afterwards, so the rewards
		// are laid out without the grid moving.
		Vector3 remPos = CardGrid.transform.localPosition;

		ShowRewards();
		SetRewardsActive(false);
		CardGrid.transform.localPosition = remPos;

		int lootCredits = BattleManager.Instance.LootManager.Credits;

		// The credits row is hidden when the credits are zero or negative.
		if (lootCredits <= 0)
		{
			_LoseCreditsContainer.gameObject.SetActive(false);
		}
		else
		{
			_LoseCreditsContainer.gameObject.SetActive(true);
			_LoseCreditsAmount.text = string.Format("{0}", lootCredits);
		}
		
		// While one reward is highlighted, the grid is hidden, and it comes back when the
		// highlight closes.
		HighlightedReward.OnRewardHidden = ShowRewardGrid;
		HighlightedReward.OnRewardShown = HideRewardGrid;
	}

	private void HideRewardGrid() 
	{
		CardGrid.gameObject.SetActive(false);
	}

	private void ShowRewardGrid() 
	{
		CardGrid.gameObject.SetActive(true);
	}

	/// <summary>
	/// Always open card packs when they are given as rewards
	/// </summary>
	public override bool TapToOpen()
	{
		return true;
	}
}
