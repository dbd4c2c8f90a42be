using Cytera.Core;

/// <summary>
/// Credits a bought in-app item and sends the store's receipt for the server to check. Once the
/// confirmation completes, the store's transaction is finished so the store stops reporting it.
/// </summary>
public class ConfirmInAppPurchaseTransaction : IPlayerTransaction
{
    private InAppPurchaseInstance _item;
    private InAppTransaction _transaction;
    private InAppProduct _product;

    public ConfirmInAppPurchaseTransaction(InAppPurchaseInstance item, InAppTransaction transaction, InAppProduct product) : base(false)
    {
        _immediate = true;
        _loadingSpinner = true;

        _item = item;
        _transaction = transaction;
        _product = product;

        AddChange(item.GetPurchaseChanges());
        AddChange(new RegisterInAppPurchaseChange(item));

        // Set first, so the service's completion callback, added after construction, runs after it.
        OnServerComplete = FinishPendingTransaction;
    }

    private void FinishPendingTransaction(IPlayerTransaction tran)
    {
        ServiceLocator.GetService<IInAppShopService>(false).FinishPendingTransaction(_transaction.transactionIdentifier);
    }

    protected override string JsonKey()
    {
        return "confirmInAppPurchase";
    }

    protected override void DoGenerateJson()
    {
        paramsNode["inAppId"] = _item.GetPrototypeId();
        paramsNode["productId"] = _transaction.productIdentifier;
        paramsNode["transactionId"] = _transaction.transactionIdentifier;
        paramsNode["receipt"] = _transaction.base64EncodedTransactionReceipt;
        paramsNode["signature"] = _transaction.signature;
        paramsNode["originalJson"] = _transaction.originalJson;
        paramsNode["quantity"] = _transaction.quantity;
    }

    public override void ExecutePostResponseAnalytics()
    {
        GameAnalytics.LogMoneyAction(_product);
    }
}
