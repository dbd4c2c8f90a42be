/// <summary>
/// Change that clears the stored history for one PvP opponent. Its key tells the server which
/// history list to clear, and the enemy is identified by player id.
/// </summary>
public class PVPClearBattleHistoryChange : IPlayerChange
{
    private PVPHistoryOpponent _opponent;

    public PVPClearBattleHistoryChange (PVPHistoryOpponent opponent)
    {
        _opponent = opponent;
    }

    protected override void DoExecute()
    {
        GameManager.Player.PVPManager().ClearHistory(_opponent);
    }

    protected override string JsonKey()
    {
        // Revenge entries go under pvpClearRevengeHistory, and every other history type falls back
        // to pvpClearBattleHistory.
        if (_opponent.HistoryType == PVPHistoryType.RevengeHistory)
        {
            return "pvpClearRevengeHistory";
        }

        return "pvpClearBattleHistory";
    }

    protected override void DoGenerateJson()
    {
        dataNode["enemyId"] = _opponent.Opponent.PlayerId;
    }
}
