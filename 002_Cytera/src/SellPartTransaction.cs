/// <summary>
/// Sells a set of parts. The base credits the set's sell price, then this class adds the parts'
/// removal. The request carries the part prototype id and quantity, and the credit is logged after
/// the response.
/// </summary>
public class SellPartTransaction : ISellableTransaction
{
    private PartsSet _parts;

    public SellPartTransaction(PartsSet parts) : base(parts)
    {
        _parts = parts;
        RemovePartsChange removeChange = new RemovePartsChange(parts);
        AddChange(removeChange);
    }

    protected override string JsonKey()
    {
        return "sellPart";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["partPrototypeId"] = _parts.GetPrototypeId();
        paramsNode["quantity"] = _parts.GetQuantity();
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogInAppCurrencyAction(CurrencyType.SoftMoney, _parts.SellPrice(), "durable", _parts.GetPrototypeId(), "sell_part", "card_shop");
    }
}
