/// <summary>
/// Removes one opponent from the battle or revenge history.
/// </summary>
public class PVPClearBattleHistoryTransaction : IPlayerTransaction
{
    public PVPClearBattleHistoryTransaction(PVPHistoryOpponent opponent) : base()
    {
        AddChange(new PVPClearBattleHistoryChange(opponent));
    }

    protected override string JsonKey()
    {
        return "pvpClearBattleHistory";
    }

    protected override void DoGenerateJson()
    {
    }
}
