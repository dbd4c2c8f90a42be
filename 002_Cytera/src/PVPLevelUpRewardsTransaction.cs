/*
 * Builds a transaction that claims PVP level-up rewards for every level after the last rewarded
 * one, up to the current level. All the work happens in the constructor, from the player's current
 * PVP state. When NETWORK_MODE is off, the reward changes are added locally. When it is on,
 * rewards are read from the server response. In both modes a change that records the new last
 * rewarded level is queued.
 */
using SimpleJSON;
using Cytera.Core;

public class PVPLevelUpRewardsTransaction : IRewardableTransaction
{
    private int _level;

    public PVPLevelUpRewardsTransaction()
        : base(false)
    {

        _immediate = true;
        _level = GameManager.Player.PVPManager().Level;
        int _lastRewardedLevel = GameManager.Player.PVPManager().LastReward;

        // If the level is not above the last rewarded level, the constructor throws, so callers
        // must check before creating the transaction.
        if(_level <= _lastRewardedLevel)
        {
            throw new System.ApplicationException("[PVPLevelUpTransaction] Rewards for level already claimed");
        }

        if(!Cytera.Core.Configure.GetBool("NETWORK_MODE"))
        {
            // For example, with last reward 3 and level 5, the rewards for levels 4 and 5 are
            // added.
            for(int i = _lastRewardedLevel + 1; i <= _level; i++)
            {
                PVPLevelPrototype pvpLevel = GameManager.DataManager.GetPVPLevel(i,false);
                // Levels with no prototype or no reward are skipped.
                if(pvpLevel != null && pvpLevel.reward != null)
                {
                    System.Collections.Generic.List<IPlayerChange> playerChanges = GameManager.RewardManager.GetChangesForReward(pvpLevel.reward);
                    AddRewardChange(playerChanges);
                }
            }
        }

        // The new last rewarded level is recorded after the rewards are added.
        UpdateLastPVPLevelRewardChange updateLastPVPLevelRewardChange = new UpdateLastPVPLevelRewardChange(_level);
        AddChange(updateLastPVPLevelRewardChange);
    }

    protected override void DoProcessServerResponse(SimpleJSON.JSONNode data)
    {
        ReadRewardsFromServer(data);
    }

    protected override string JsonKey()
    {
        return "pvpLevelUpRewards";
    }
    
    protected override void DoGenerateJson()
    {
        paramsNode["level"] = _level;
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogPlayerInfo();
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_LEVEL_UP,string.Empty, false);

    }
}
