/// <summary>
/// A device store's billing as InAppShopService drives it. The platform answers through the
/// service's callbacks (productListReceivedEvent, purchaseSuccessful, purchaseFailed,
/// purchaseCancelled, ...).
/// </summary>
public interface IInAppShopPlatform
{
    void RegisterCallBacks(InAppShopService service);

    void UnRegisterCallBacks(InAppShopService service);

    void init();

    bool CanMakePayments();

    void requestProductData(string[] productIds);

    void purchaseProduct(string productId);

    void FinishPendingTransaction(string transactionIdentifier);
}
