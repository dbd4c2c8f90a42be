/*
 * Buys more part slots with currency. The slot amount, cost and currency type all come from data
 * properties. The constructor queues two changes in order: the capacity increase, then the charge.
 * The base class runs and serializes both changes. After the server answers, the same three
 * properties are read again to log the spend.
 */
using Cytera.Core;

public class BuyPartSpaceTransaction : IPlayerTransaction
{
    public BuyPartSpaceTransaction() : base()
    {
        int partSlotExpansionAmount = GameManager.DataManager.GetPropAsInt("PartSlotExpansionAmount", true);
        int expansionCost = GameManager.DataManager.GetPropAsInt("PartSlotExpansionCost", true);
        CurrencyType partSlotExpansionCurrency = GameManager.DataManager.GetPropAsCurrency("PartSlotExpansionCurrency", true);

        // Create part space change
        ModifyMaxPartsChange partChange = new ModifyMaxPartsChange();
        partChange.SetDelta(partSlotExpansionAmount);
        AddChange(partChange);

        // Create gem change
        IPlayerChange gemChange = CurrencyManager.CreateCurrencyChange(partSlotExpansionCurrency, -expansionCost);
        AddChange(gemChange);
    }

    protected override string JsonKey()
    {
        return "buyPartSpace";
    }

    protected override void DoGenerateJson()
    {
    }

    public override void ExecutePostResponseAnalytics()
    {
        // These values are looked up again at logging time rather than kept from the constructor.
        int partSlotExpansionAmount = GameManager.DataManager.GetPropAsInt("PartSlotExpansionAmount", true);
        int expansionCost = GameManager.DataManager.GetPropAsInt("PartSlotExpansionCost", true);
        CurrencyType partSlotExpansionCurrency = GameManager.DataManager.GetPropAsCurrency("PartSlotExpansionCurrency", true);

        // The item id carries the slot amount, e.g. an amount of 3 gives "slot_item_3".
        GameAnalytics.LogInAppCurrencyAction(partSlotExpansionCurrency, -expansionCost, "durable", "slot_item_" + partSlotExpansionAmount, "buy_slot", "slot_shop");
    }
}
