using System.Collections.Generic;

/// <summary>
/// A real-money offer; productId is the app store's product, and the money fields are what it grants.
/// </summary>
public class InAppPurchasePrototype : BaseConditionalPrototype
{
    public string id;
    public string productId;
    public string currency;
    public float price;
    public int hardMoney;
    public int hardMoneyFree;
    public int softMoney;
    public int softMoneyFree;
    public string title;
    public string desc;
    public string imageId;
    public string storePrefab;
    public List<string> advertText = new List<string>();
    public List<string> advertImages = new List<string>();
    public bool showCountdown;
    public PackHighlightType highlightType;
}
