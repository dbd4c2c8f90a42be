// Stand-in for the billing plug-in's AmazonReceipt: one purchase as one device maker's app store reports it. No store is here, so none arrive unless a test makes one.
public class AmazonReceipt
{
    public string sku;
    public string token;
}
