/// <summary>
/// Admin transaction that credits fixed amounts of all three currencies in one go: 5000 soft money,
/// 250 hard money and 10 PvP money, each built as its own change by
/// CurrencyManager.CreateCurrencyChange.
/// </summary>
public class AdminGetRichTransaction : IPlayerTransaction
{
    public AdminGetRichTransaction () : base(false)
    {
        _immediate = true;
        IPlayerChange c1 = CurrencyManager.CreateCurrencyChange(CurrencyType.SoftMoney, 5000);
        AddChange(c1);
        IPlayerChange c2 = CurrencyManager.CreateCurrencyChange(CurrencyType.HardMoney, 250);
        AddChange(c2);
        IPlayerChange c3 = CurrencyManager.CreateCurrencyChange(CurrencyType.PvpMoney, 10);
        AddChange(c3);
    }

    protected override string JsonKey()
    {
        return "adminGetRich";
    }

    protected override void DoGenerateJson()
    {
    }
}
