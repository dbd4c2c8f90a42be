using SimpleJSON;
using Cytera.Core;

/// <summary>
/// Ends an arena run the player won. Offline the league bounties of the defeated enemies are paid
/// here; online the server's reward is read from the reply.
/// </summary>
public class PVPArenaMatchWonTransaction : IRewardableTransaction
{
    private PVPArenaInstance _pvpInstance;

    public PVPArenaMatchWonTransaction(PVPArenaInstance pvpInstance) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        _pvpInstance = pvpInstance;

        if (!Configure.GetBool("NETWORK_MODE", false))
        {
            int pvpMoney = pvpInstance.GetRewards().PVPMoneyWon();
            if (pvpMoney > 0)
                AddRewardChange(CurrencyManager.CreateCurrencyChange(CurrencyType.PvpMoney, pvpMoney));
        }
    }

    public PVPServerRewards GetRewards()
    {
        return new PVPServerRewards(GetRewardChanges(), _pvpInstance.GetRewards().DefeatedEnemies());
    }

    protected override void DoProcessServerResponse(JSONNode data)
    {
        ReadRewardsFromServer(data);
    }

    protected override string JsonKey()
    {
        return "pvpArenaMatchWon";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["defeatedEnemies"] = _pvpInstance.GetRewards().DefeatedEnemies();
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_WIN, string.Empty, false, true);
    }
}
