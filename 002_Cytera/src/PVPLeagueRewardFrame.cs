/*
 * Reward frame that sets a reward list and shows it at once, with tap-to-open turned off.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPLeagueRewardFrame : RewardDisplayFrame
{
    public void SetAndShowRewards(List<IRewardablePlayerChange> rewards)
    {
        SetRewards(rewards);
        ShowRewards();
    }

    public override bool TapToOpen()
    {
        return false;
    }
}
