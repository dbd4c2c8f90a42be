using SimpleJSON;
using Cytera.Core;

/// <summary>
/// Grants the rewards of every player level reached since the last rewarded level and records the
/// new level, as PVPLevelUpRewardsTransaction does for arena levels. LevelManager.GetLevelUpTransaction
/// creates it only when a reward is owed.
/// </summary>
public class LevelUpRewardsTransaction : IRewardableTransaction
{
    private int _level;

    public LevelUpRewardsTransaction()
        : base(false)
    {
        _immediate = true;
        LevelManager levelManager = GameManager.Player.LevelManager();
        _level = levelManager.Level;
        int lastRewardedLevel = levelManager.LastReward;

        if (_level <= lastRewardedLevel)
        {
            throw new System.ApplicationException("[LevelUpRewardsTransaction] Rewards for level already claimed");
        }

        // Offline the rewards come from the level data; online they come from the server response.
        if (!Configure.GetBool("NETWORK_MODE", false))
        {
            // Inclusive range: last reward 2 and level 5 grants levels 3, 4 and 5.
            for (int i = lastRewardedLevel + 1; i <= _level; i++)
            {
                LevelPrototype level = levelManager.FindPrototypeFromLevel(i);
                if (level.reward != null)
                {
                    AddRewardChange(GameManager.RewardManager.GetChangesForReward(level.reward));
                }
            }
        }

        AddChange(new UpdateLastLevelRewardChange(_level));
    }

    protected override void DoProcessServerResponse(JSONNode data)
    {
        ReadRewardsFromServer(data);
    }

    protected override string JsonKey()
    {
        return "levelUpRewards";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["level"] = _level;
    }
}
