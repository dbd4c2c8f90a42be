/*
 * Fake battlehistory
 */
using SimpleJSON;

/// <summary>
/// Sends a request with no changes or parameters; the flag picks the action key, battle history by
/// default or revenge history when false.
/// </summary>
public class PVPAddFakeBattleHistoryTransaction : IPlayerTransaction
{
    private string _key;

    public PVPAddFakeBattleHistoryTransaction(bool addBattleHistory = true) : base()
    {
        _key = addBattleHistory ? "pvpAddFakeBattleHistory" : "pvpAddFakeRevengeHistory";
    }

    protected override string JsonKey()
    {
        return _key;
    }

    protected override void DoGenerateJson()
    {

    }
}
