using Cytera.Core;

/// <summary>
/// Sent when the player lacks a currency: Amount is the shortfall, ItemKey the item wanted (may be
/// null), AllowStore whether the dialog may offer the store, and OnComplete is called once the
/// dialog is cleared.
/// </summary>
public class CurrencyRequiredEvent : BaseEvent
{
    public CurrencyRequiredEvent(CurrencyType currencyType, int amount, bool allowStore, OnCompleteDelegate onComplete, string itemKey)
    {
        CurrencyType = currencyType;
        Amount = amount;
        AllowStore = allowStore;
        OnComplete = onComplete;
        ItemKey = itemKey;
    }

    public CurrencyType CurrencyType { get; private set; }

    public int Amount { get; private set; }

    public bool AllowStore { get; private set; }

    public OnCompleteDelegate OnComplete { get; private set; }

    public string ItemKey { get; private set; }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<CurrencyRequiredEvent>)obj).handler(this);
    }
}
