/// <summary>
/// A product as the device store describes it: its id and its price in the player's currency.
/// </summary>
public class InAppProduct
{
    public string productIdentifier;
    public string price;
    public string formattedPrice;
    public string currencyCode;
    public string countryCode;

    public override string ToString()
    {
        return string.Format("<InAppProduct> id: {0}, price: {1} ({2}), currency: {3}, country: {4}", productIdentifier, price, formattedPrice, currencyCode, countryCode);
    }
}
