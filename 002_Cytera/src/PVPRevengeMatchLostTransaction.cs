/// <summary>
/// Ends a revenge match the player lost. Nothing is paid or taken back.
/// </summary>
public class PVPRevengeMatchLostTransaction : IPlayerTransaction
{
    private PVPRevengeInstance _pvpInstance;

    public PVPRevengeMatchLostTransaction(PVPRevengeInstance pvpInstance) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        _pvpInstance = pvpInstance;
    }

    protected override string JsonKey()
    {
        return "pvpRevengeMatchLost";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["enemyId"] = _pvpInstance.GetOpponent().PlayerId;
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_LOSE, string.Empty, true, true);
    }
}
