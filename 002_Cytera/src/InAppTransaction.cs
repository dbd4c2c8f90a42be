/*
 * Holds one store purchase in a common shape, filled by one constructor per source: a Google
 * purchase, an Amazon receipt with a user id, or simulator values. Google and Amazon purchases
 * always get quantity 1, while the simulator passes its own.
 */
#pragma warning disable 0649 // disable warnings related to uninstantiated variables  

// http://developer.apple.com/library/IOs/#documentation/StoreKit/Reference/SKPaymentTransaction_Ref/Reference/Reference.html#//apple_ref/doc/constant_group/Transaction_State

public class InAppTransaction
{
    public string       signature;
    public string		productIdentifier;
    public string       transactionIdentifier; // ios clint -  transaction id
    public string       base64EncodedTransactionReceipt; // ios client - transaction receipt
    public string       originalJson;
    public int          quantity;
    
    /// <summary>
    /// Not callable from outside; instances come from the three constructors below.
    /// </summary>
    private InAppTransaction () {}
    
    // android constructor
    public InAppTransaction ( GooglePurchase purchase)
    {
        productIdentifier   = purchase.productId;
        transactionIdentifier = purchase.orderId;
        base64EncodedTransactionReceipt = purchase.purchaseToken;
        originalJson = purchase.originalJson;
        signature = purchase.signature;
        quantity = 1;      
    }

    // amazon constructor
    public InAppTransaction ( AmazonReceipt purchase, string userId)
    {
        productIdentifier   = purchase.sku;
        // Amazon uses userId and token ID to identify a transaction
        transactionIdentifier = userId;
        base64EncodedTransactionReceipt = purchase.token;

        // Amazon receipts supply no JSON or signature, so both are set to empty strings.
        originalJson = string.Empty;
        signature = string.Empty;
        quantity = 1;      
    }
    
    // android constructor only for simulator
    public InAppTransaction ( string simProductIdentifier, string simTransactionIdentifier,  string simBase64EncodedTransactionReceipt, int simQuantity)
    {
        // Unlike the other two constructors, this one leaves originalJson null.
        signature = string.Empty;
        productIdentifier = simProductIdentifier;
        transactionIdentifier = simTransactionIdentifier;
        base64EncodedTransactionReceipt = simBase64EncodedTransactionReceipt;
        quantity = simQuantity;
    }
}
