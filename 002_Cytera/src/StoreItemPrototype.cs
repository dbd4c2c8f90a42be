using System.Collections.Generic;

/// <summary>
/// An item of an in-game store, selling one pack for a currency.
/// </summary>
public class StoreItemPrototype : BaseConditionalPrototype
{
    public string id;
    public int order;
    public StoreType storeType;
    public string pack;
    public int baseCost;
    public CurrencyType currencyType;
    public string purchasedTextKey;
    public string storePrefab;
    public List<string> advertText = new List<string>();
    public List<string> advertImages = new List<string>();
    public bool showCountdown;
}
