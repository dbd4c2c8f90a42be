/// <summary>
/// Records when the battle history was last looked at, so older entries no longer count as recent.
/// </summary>
public class UpdateBattleHistoryViewedTransaction : IPlayerTransaction
{
    public UpdateBattleHistoryViewedTransaction(long lastViewed) : base()
    {
        AddChange(new UpdateBattleHistoryViewedChange(lastViewed));
    }

    protected override string JsonKey()
    {
        return "updateBattleHistoryViewed";
    }

    protected override void DoGenerateJson()
    {
    }
}
