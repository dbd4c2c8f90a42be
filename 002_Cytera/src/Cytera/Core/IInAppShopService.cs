using System.Collections.Generic;

namespace Cytera.Core
{
    /// <summary>
    /// The game's in-app shop: the product list from the store, purchases and their confirmation.
    /// </summary>
    public interface IInAppShopService
    {
        void Update();

        void loginDialogShow();

        // Store Setup
        void InitInAppContent();

        // Product Details
        void Purchase(string productId);

        bool CanMakePayments();

        // Transactions
        void AddTransactionToConfirm(InAppTransaction inAppTransaction);

        void FinishPendingTransaction(string transactionIdentifier);

        List<InAppProduct> GetPossibleInAppProductList();

        InAppProduct GetInAppProduct(string itemId);
    }
}
