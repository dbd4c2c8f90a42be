namespace Cytera.Core
{
    /// <summary>
    /// The game's in-app shop: the product list from the store, purchases and their confirmation.
    /// </summary>
    public interface IInAppShopService
    {
        void Update();

        void InitInAppContent();

        void Purchase(string productId);

        void FinishPendingTransaction(string transactionIdentifier);

        InAppProduct GetInAppProduct(string itemId);
    }
}
