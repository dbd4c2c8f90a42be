using UnityEngine;

namespace Cytera.Valrevex.Common
{
    /// <summary>
    /// Offers one store item for a game currency and buys it on the button. Subclasses name the
    /// button and the text shown after the purchase, and say where the UI goes next.
    /// </summary>
    public abstract class BaseCrateConfirmFrame : MonoBehaviour
    {
        public UILabel itemTitle;
        public UILabel itemDesc;
        public CostWidgetAdapter CostWidget;
        public ButtonWidgetAdapter BuyButtonWidget;

        protected string buttonText;
        protected string fullScreenTextKey;

        private StoreItemInstance _storeItem;

        /// <summary>
        /// Blocks double taps on the button until the purchase is refused or the frame is activated
        /// again.
        /// </summary>
        private bool _purchaseActive;

        public void Activate(StoreItemInstance storeItem)
        {
            _storeItem = storeItem;
            _purchaseActive = true;
            CustomActivate();

            itemTitle.text = storeItem.GetTitle();
            itemDesc.text = storeItem.GetDescription();
            CostWidget.SetCost(storeItem);
            BuyButtonWidget.SetText(ButtonType.Lock, buttonText);
            BuyButtonWidget.SetText(ButtonType.Unlock, buttonText);
            BuyButtonWidget.SetHandler(HandleBuyClick);
        }

        /// <summary>
        /// Without enough currency the out-of-currency alert is raised, and ResetUIState runs once it
        /// is cleared.
        /// </summary>
        private void HandleBuyClick()
        {
            if (!_purchaseActive)
            {
                return;
            }
            _purchaseActive = false;

            if (GameManager.Player.CurrencyManager().CheckCurrency(_storeItem, true, ResetUIState))
            {
                PurchaseStoreItemTransaction transaction = new PurchaseStoreItemTransaction(_storeItem);
                transaction.OnServerComplete += HandleComplete;
                GameManager.TransactionManager.QueueTransaction(transaction);
            }
            else
            {
                _purchaseActive = true;
            }
        }

        private void HandleComplete(IPlayerTransaction tran)
        {
            GameManager.EventManager.QueueEvent(new FullScreenTextEvent(fullScreenTextKey, FlyText.Style.BONUS));
            HandlePurchase(tran);
        }

        /// <summary>
        /// Sets buttonText and fullScreenTextKey.
        /// </summary>
        protected abstract void CustomActivate();

        protected abstract void ResetUIState();

        protected abstract void HandlePurchase(IPlayerTransaction tran);
    }
}
