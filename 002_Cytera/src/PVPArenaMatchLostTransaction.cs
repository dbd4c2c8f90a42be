/*
 * Reports a lost arena match. It is immediate with a spinner and queues no changes. The battle
 * count is kept only to tag the loss event that is logged after the response.
 */
using SimpleJSON;

public class PVPArenaMatchLostTransaction : IPlayerTransaction
{
    private int _battleCount = 0;
    public PVPArenaMatchLostTransaction(PVPArenaInstance pvpInstance, int battleCount) : base()
    {
        _immediate = true;
        _loadingSpinner = true;
        _battleCount = battleCount;
        // Don't deduct energy!
    }


    protected override string JsonKey()
    {
        return "pvpArenaMatchLost";
    }

    protected override void DoGenerateJson()
    {
    }
    public override void ExecutePostResponseAnalytics()
    {
        // The count is appended to the action, e.g. a count of 3 adds "_3".
        GameAnalytics.LogPVPEvent(GameAnalytics.MISSION_ACTION_LOSE+"_"+_battleCount, string.Empty, false, true);
    }
}
