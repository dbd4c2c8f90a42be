using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the frames that show reward changes as tiles, a page at a time: each ShowRewards call lays
/// out the next page in CardGrid and takes it off the list. Where TapToOpen is true each tile starts
/// under a cover the player taps to open. A tapped tile opens its detail in HighlightedReward.
/// </summary>
public abstract class RewardDisplayFrame : MonoBehaviour
{
    public GameObject PanelRewards;
    public UIGrid CardGrid;
    public UILabel CardGridLabel;
    public HighlightedRewardFrame HighlightedReward;
    public RewardContainerFrame RewardContainerPrefab;
    public int RewardsPerPage = 3;

    /// <summary>
    /// The rewards not shown yet.
    /// </summary>
    protected List<IRewardablePlayerChange> _rewards = new List<IRewardablePlayerChange>();

    public abstract bool TapToOpen();

    /// <summary>
    /// Keeps a copy, so paging through the rewards leaves the caller's list as it was.
    /// </summary>
    public void SetRewards(List<IRewardablePlayerChange> rewards)
    {
        _rewards = new List<IRewardablePlayerChange>(rewards);
    }

    /// <summary>
    /// Replaces the tiles on show with the next page.
    /// </summary>
    public void ShowRewards()
    {
        SetRewardsActive(true);
        CardGrid.transform.DestroyAllChildren(true);

        int count = Mathf.Min(RewardsPerPage, _rewards.Count);
        for (int i = 0; i < count; i++)
        {
            AddRewardTile(_rewards[i], i);
        }
        _rewards.RemoveRange(0, count);

        CardGrid.Reposition();
    }

    /// <summary>
    /// How many rewards are still to be shown in later pages.
    /// </summary>
    public int RewardCount()
    {
        return _rewards.Count;
    }

    /// <summary>
    /// True once every covered tile on show has been opened.
    /// </summary>
    public bool IsShowingAllRewards()
    {
        foreach (RewardContainerFrame cover in CardGrid.GetComponentsInChildren<RewardContainerFrame>(true))
        {
            if (!cover.ShowingReward())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Opens every covered tile on show.
    /// </summary>
    public void ShowAllRewards()
    {
        foreach (RewardContainerFrame cover in CardGrid.GetComponentsInChildren<RewardContainerFrame>(true))
        {
            cover.ShowReward();
        }
    }

    public void HideRewards()
    {
        CardGrid.transform.DestroyAllChildren(true);
        SetRewardsActive(false);
    }

    public void SetRewardsActive(bool state)
    {
        PanelRewards.SetActive(state);
    }

    private void AddRewardTile(IRewardablePlayerChange reward, int index)
    {
        GameObject tile = NGUITools.AddChild(CardGrid.gameObject, (GameObject)Resources.Load("Rewards/" + reward.PrefabName()));
        // The index prefix keeps the grid's name order the same as the reward order.
        tile.name = string.Format("{0:D2}_{1}", index, tile.name);
        BaseRewardFrame rewardFrame = tile.GetComponentInChildren<BaseRewardFrame>();
        rewardFrame.Initialize(reward, this);

        if (TapToOpen())
        {
            GameObject cover = NGUITools.AddChild(CardGrid.gameObject, RewardContainerPrefab.gameObject);
            cover.name = tile.name;
            // Moves the tile into the cover's container.
            cover.GetComponent<RewardContainerFrame>().Initialize(rewardFrame, reward, this);
        }
    }
}
