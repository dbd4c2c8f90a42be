/// <summary>
/// Sells a card. The base credits the card's sell price, then this class adds the card's removal.
/// The request carries the card id, and the credit is logged after the response.
/// </summary>
public class SellCardTransaction : ISellableTransaction
{
    private PlayerCardInstance _card;

    public SellCardTransaction(PlayerCardInstance card) : base(card)
    {
        _card = card;
        RemoveCardChange removeCardChange = new RemoveCardChange(card);
        AddChange(removeCardChange);
    }

    protected override string JsonKey()
    {
        return "sellCard";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["cardId"] = _card.GetId();
    }

    public override void ExecutePostResponseAnalytics()
    {

        GameAnalytics.LogInAppCurrencyAction(CurrencyType.SoftMoney, _card.SellPrice(), "durable", _card.GetPrototypeId(), "sell_card", "card_shop");
    }
}
