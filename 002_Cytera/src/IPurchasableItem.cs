using System.Collections.Generic;

/// <summary>
/// An item the store offers, bought with a game currency or with real money.
/// </summary>
public interface IPurchasableItem
{
    string GetPrototypeId();

    string GetTitle();

    string GetDescription();

    string GetImage();

    CurrencyType GetCurrency();

    string GetFormattedPrice();

    void ShowPurchaseFullText();

    string GetStorePrefab();

    List<string> GetAdvertText();

    List<string> GetAdvertImages();

    bool ShowCountdown();

    bool IsLocked();

    string LockText();
}
