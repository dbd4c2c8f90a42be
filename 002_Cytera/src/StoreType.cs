/// <summary>
/// The kinds of in-game store that a StoreItemPrototype's storeType names.
/// </summary>
public enum StoreType
{
    CardShop,
    BountyShop,
    ShieldsShop,
    InAppShop,
    DonationShop
}
