using SimpleJSON;
using Cytera.Core;

/// <summary>
/// Spends revenge energy and drops shields before a revenge match against a history opponent.
/// </summary>
public class PVPRevengeMatchStartedTransaction : IPlayerTransaction
{
    private PVPRevengeInstance _pvpInstance;
    private PVPOpponent _opponent;

    public PVPRevengeMatchStartedTransaction(PVPRevengeInstance pvpInstance) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        _pvpInstance = pvpInstance;
        AddChange(new ModifyEnergyChange(pvpInstance));
        AddChange(new ClearShieldsChange());

        // Offline the stored opponent is fought with a generated squad.
        if (!Configure.GetBool("NETWORK_MODE", false))
            _opponent = PVPOpponentGenerator.GenerateFakeOpponent(pvpInstance);
    }

    protected override void DoProcessServerResponse(JSONNode data)
    {
        _opponent = PVPOpponentGenerator.GenerateOpponentFromServer(data);
    }

    protected override string JsonKey()
    {
        return "pvpRevengeMatchStarted";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["enemyId"] = _pvpInstance.GetOpponent().PlayerId;
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_START, string.Empty, true, true);
    }

    public PVPOpponent GetOpponent()
    {
        return _opponent;
    }
}
