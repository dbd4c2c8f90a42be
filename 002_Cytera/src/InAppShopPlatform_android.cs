// Stand-in for the device store's billing, which can't be had here: it takes no payment. The store
// answers that billing is unavailable, so no product list arrives and every purchase fails unpaid.
using Cytera.Core;

public class InAppShopPlatform_android : InAppShopPlatform_simulate
{
    private const string BILLING_UNAVAILABLE = "billing is not available";

    public override void init()
    {
        GameLog.Log(GetType().Name + "::init: " + BILLING_UNAVAILABLE, "IN_APP_SHOP");
    }

    public override void requestProductData(string[] productIds)
    {
        _service.productListRequestFailed(BILLING_UNAVAILABLE);
    }

    public override void purchaseProduct(string productId)
    {
        _service.purchaseFailed(BILLING_UNAVAILABLE);
    }
}
