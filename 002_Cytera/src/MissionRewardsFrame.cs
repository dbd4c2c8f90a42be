using UnityEngine;

// This is the frame that shows rewards to the player once the battle
// is completed.
public class MissionRewardsFrame : RewardDisplayFrame
{

	public TitleWidgetAdapter titleAdapter;
    /// <summary>
    /// While false, the next Update shows the next batch of rewards. Activate resets it, so
    /// reopening the frame shows rewards again.
    /// </summary>
    private bool _RewardsShown = false;

    public void Activate()
    {
        CardGridLabel.text = GameManager.TextManager.GetText("BATTLE_COMP_REWARDS_SUBTITLE");

        // Make sure we show the next rewards if they come around twice.
        _RewardsShown = false;

        HighlightedReward.OnRewardHidden = ShowRewardGrid;
        HighlightedReward.OnRewardShown = HideRewardGrid;
    }

    public void ShowNextRewards()
    {
        ShowRewards();
        MissionCompleteFrame.Instance.ShowButtons();
    }

    // Shows the next rewards once, on the first update after activation.
    private void Update()
    {
        if (!_RewardsShown)
        {
            // This runs from Update, not Activate, so the frame is already active when ShowRewards
            // runs.
            ShowNextRewards();
            _RewardsShown = true;
        }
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
