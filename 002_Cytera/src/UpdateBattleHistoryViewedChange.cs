/// <summary>
/// Change that stores the time the PvP battle history was last viewed and sends that same value as
/// battleHistoryLastViewedTimestamp.
/// </summary>
public class UpdateBattleHistoryViewedChange : IPlayerChange
{
    private long _lastViewed;

    public UpdateBattleHistoryViewedChange (long lastViewed)
    {
        _lastViewed = lastViewed;
    }

    protected override void DoExecute()
    {
        GameManager.Player.PVPManager().UpdateBattleHistoryLastViewed(_lastViewed);
    }

    protected override string JsonKey()
    {
        return "updateBattleHistoryViewed";
    }

    protected override void DoGenerateJson()
    {
        dataNode["battleHistoryLastViewedTimestamp"] = _lastViewed;
    }
}
