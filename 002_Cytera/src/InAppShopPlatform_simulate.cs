using System.Collections.Generic;
using System.Globalization;
using Cytera.Core;

/// <summary>
/// The game's simulated store (SIMULATE_PURCHASES): it makes no store call. It lists the requested
/// products at the prices of the game's own in-app items and takes no payment, so every purchase
/// ends cancelled.
/// </summary>
public class InAppShopPlatform_simulate : IInAppShopPlatform
{
    protected InAppShopService _service;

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

    public virtual void init()
    {
        GameLog.Log("InAppShopPlatform_simulate::init", "IN_APP_SHOP");
    }

    public bool CanMakePayments()
    {
        return false;
    }

    /// <summary>
    /// Ids that match no in-app item are left out of the list.
    /// </summary>
    public virtual void requestProductData(string[] productIds)
    {
        List<InAppPurchaseInstance> items = GameManager.Player.IAPManager().GetItems(false);
        List<InAppProduct> products = new List<InAppProduct>();
        foreach (string productId in productIds)
        {
            InAppPurchaseInstance item = items.Find(obj => obj.ProductId == productId);
            if (item != null)
            {
                InAppProduct product = new InAppProduct();
                product.productIdentifier = productId;
                product.price = item.Price.ToString("0.00", CultureInfo.InvariantCulture);
                product.formattedPrice = product.price + " " + item.Currency;
                product.currencyCode = item.Currency;
                product.countryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                products.Add(product);
            }
        }
        _service.productListReceivedEvent(products);
    }

    public virtual void purchaseProduct(string productId)
    {
        _service.purchaseCancelled("simulated store takes no payment: " + productId);
    }

    public void FinishPendingTransaction(string transactionIdentifier)
    {
        GameLog.Log(GetType().Name + "::FinishPendingTransaction: " + transactionIdentifier, "IN_APP_SHOP");
    }
}
