using SimpleJSON;
using Cytera.Core;

/// <summary>
/// Ends a revenge match the player won. Offline the revenge bounty is paid here; online the
/// server's reward is read from the reply.
/// </summary>
public class PVPRevengeMatchWonTransaction : IRewardableTransaction
{
    private PVPRevengeInstance _pvpInstance;

    public PVPRevengeMatchWonTransaction(PVPRevengeInstance pvpInstance) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        _pvpInstance = pvpInstance;

        if (!Configure.GetBool("NETWORK_MODE", false))
        {
            int pvpMoney = pvpInstance.GetPVPMoneyWon();
            if (pvpMoney > 0)
                AddRewardChange(CurrencyManager.CreateCurrencyChange(CurrencyType.PvpMoney, pvpMoney));
        }
    }

    /// <summary>
    /// A revenge match is a single fight, so one enemy was defeated.
    /// </summary>
    public PVPServerRewards GetRewards()
    {
        return new PVPServerRewards(GetRewardChanges(), 1);
    }

    protected override void DoProcessServerResponse(JSONNode data)
    {
        ReadRewardsFromServer(data);
    }

    protected override string JsonKey()
    {
        return "pvpRevengeMatchWon";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["enemyId"] = _pvpInstance.GetOpponent().PlayerId;
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_WIN, string.Empty, true, true);
    }
}
