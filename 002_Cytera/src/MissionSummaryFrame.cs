/*
 * First frame of the win sequence. Activate caches the context and its rewards, then ShowRewards
 * writes the mission text, the experience and the kill credits and lights one mastery star. After
 * that it asks MissionCompleteFrame to show its buttons.
 */
using UnityEngine;
using System.Collections.Generic;

// This is the first of the frames that the user will see.
// This shows rein information on the screen.
public class MissionSummaryFrame : MonoBehaviour
{
	public UIPanel FramePanel;
	public UILabel RewardsTitle;
	public UILabel MissionText;
	public UISprite MasteryStar1;
	public UISprite MasteryStar2;
	public UISprite MasteryStar3;
	public Transform RewardContainer;
	public UILabel ExperienceGainedAmount;
	public UILabel CreditsGainedLabel;
	public UILabel CreditsGainedAmount;
	public UILabel PacksGainedLabel;
	public UILabel PacksGainedAmount;
	private PVEBattleContext _battleContext;
	private MissionRewards _missionRewards;
	private List<IRewardablePlayerChange> _rewards;
	
	public void Activate(PVEBattleContext context)
	{
		_battleContext = context;
		_missionRewards = _battleContext.GetMissionRewards();
		_rewards = _missionRewards.DisplayRewards;
		ShowRewards();
	}

	public MissionRewards GetMissionRewards()
	{
		return this._missionRewards;
	}

	public List<IRewardablePlayerChange> GetRewards()
	{
		return this._rewards;
	}
	
	public void ShowRewards()
	{
		MissionRewards rewards = GetMissionRewards();
		
		MissionText.text = _battleContext.GetMissionText();

		ExperienceGainedAmount.text = rewards.GetExperience().ToString();
		CreditsGainedAmount.text = rewards.GetKillCredits().ToString();
		
		int stars = rewards.GetDifficultySelected();
		// All stars are cleared first, and only the highest one reached is enabled. For example, 2
		// turns on MasteryStar2 alone, and 0 or less leaves all three off.
		MasteryStar3.enabled = MasteryStar2.enabled = MasteryStar1.enabled = false;
		
		if (stars >= 3)
		{
			MasteryStar3.enabled = true;
		}
		else if (stars >= 2)
		{
			MasteryStar2.enabled = true;		
		}
		else if (stars >= 1)
		{
			MasteryStar1.enabled = true;
		}
				
		// This call is what makes the button container visible on the first pass.
		MissionCompleteFrame.Instance.ShowButtons();
	}
}
