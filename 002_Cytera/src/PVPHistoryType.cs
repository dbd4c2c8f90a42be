/// <summary>
/// Selects the PVP history list meant: battle history or revenge history.
/// </summary>
public enum PVPHistoryType
{
    BattleHistory,
    RevengeHistory
}
