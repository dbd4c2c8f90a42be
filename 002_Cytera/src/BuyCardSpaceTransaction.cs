/*
 * Buys more card slots with currency. The slot amount, cost and currency type all come from data
 * properties. The constructor queues two changes in order: the capacity increase, then the charge.
 * The base class runs and serializes both changes. After the server answers, the same three
 * properties are read again to log the spend.
 */
using Cytera.Core;

public class BuyCardSpaceTransaction : IPlayerTransaction
{
    public BuyCardSpaceTransaction() : base()
    {
        int cardSlotExpansionAmount = GameManager.DataManager.GetPropAsInt("CardSlotExpansionAmount", true);
        int expansionCost = GameManager.DataManager.GetPropAsInt("CardSlotExpansionCost", true);
        CurrencyType cardSlotExpansionCurrency = GameManager.DataManager.GetPropAsCurrency("CardSlotExpansionCurrency", true);

        // Create card space change
        ModifyMaxCardsChange cardChange = new ModifyMaxCardsChange();
        cardChange.SetDelta(cardSlotExpansionAmount);
        AddChange(cardChange);

        // Create gem change
        IPlayerChange gemChange = CurrencyManager.CreateCurrencyChange(cardSlotExpansionCurrency, -expansionCost);
        AddChange(gemChange);
    }

    protected override string JsonKey()
    {
        return "buyCardSpace";
    }

    protected override void DoGenerateJson()
    {
    }

    public override void ExecutePostResponseAnalytics()
    {
        // These values are looked up again at logging time rather than kept from the constructor.
        int cardSlotExpansionAmount = GameManager.DataManager.GetPropAsInt("CardSlotExpansionAmount", true);
        int expansionCost = GameManager.DataManager.GetPropAsInt("CardSlotExpansionCost", true);
        CurrencyType cardSlotExpansionCurrency = GameManager.DataManager.GetPropAsCurrency("CardSlotExpansionCurrency", true);

        // The item id carries the slot amount, e.g. an amount of 5 gives "slot_card_5".
        GameAnalytics.LogInAppCurrencyAction(cardSlotExpansionCurrency, -expansionCost, "durable", "slot_card_" + cardSlotExpansionAmount, "buy_slot", "slot_shop");
    }
}
