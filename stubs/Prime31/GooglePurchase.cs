// Stand-in for the billing plug-in's GooglePurchase: one purchase as the phones' main app store reports it. No store is here, so none arrive unless a test makes one.
public class GooglePurchase
{
    public string productId;
    public string orderId;
    public string purchaseToken;
    public string originalJson;
    public string signature;
}
