/// <summary>
/// Base for sell transactions: its constructor first credits soft money equal to the item's sell
/// price.
/// </summary>
public abstract class ISellableTransaction : IPlayerTransaction
{
    public ISellableTransaction(ISellable sellable) : base()
    {
        ModifySoftMoneyChange creditChange = new ModifySoftMoneyChange();
        creditChange.SetDelta(sellable.SellPrice());
        AddChange(creditChange);
    }
}
