/// <summary>
/// An item the player can sell for credits.
/// </summary>
public interface ISellable
{
    int SellPrice();

    ISellableTransaction GetSellTransaction();
}
