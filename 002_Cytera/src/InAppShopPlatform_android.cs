// Stand-in for the device store's billing, which can't be had here: it takes no payment. The store
// answers that billing is unavailable, so no product list arrives and every purchase fails unpaid.
using Cytera.Core;

public class InAppShopPlatform_android : IInAppShopPlatform
{
    private const string BILLING_UNAVAILABLE = "billing is not available";

    private InAppShopService _service;

    public void RegisterCallBacks(InAppShopService service)
    {
        _service = service;
    }

    public void UnRegisterCallBacks(InAppShopService service)
    {
        if (_service == service)
        {
            _service = null;
        }
    }

    public void init()
    {
        GameLog.Log(GetType().Name + "::init: " + BILLING_UNAVAILABLE, "IN_APP_SHOP");
    }

    public bool CanMakePayments()
    {
        return false;
    }

    public void requestProductData(string[] productIds)
    {
        _service.productListRequestFailed(BILLING_UNAVAILABLE);
    }

    public void purchaseProduct(string productId)
    {
        _service.purchaseFailed(BILLING_UNAVAILABLE);
    }

    /// <summary>
    /// No purchase is ever made here, so there is nothing to finish.
    /// </summary>
    public void FinishPendingTransaction(string transactionIdentifier)
    {
        GameLog.Log(GetType().Name + "::FinishPendingTransaction: " + transactionIdentifier, "IN_APP_SHOP");
    }
}
