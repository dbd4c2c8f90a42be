/*
 * Confirmation screen for buying one store item. Activate fills in the title, description and
 * cost, registers a high-priority back-button listener, and binds Cancel and Buy. Buy is accepted
 * once per attempt through _purchaseActive. It is then routed to an in-app purchase, to a shield
 * purchase that may first ask to replace active shields, or to a regular store transaction. A
 * completed purchase switches the UI to the next context, and the cancel paths reset the flags so
 * Buy works again.
 */
using Cytera.Core;
using System;
using UnityEngine;

public class PurchaseItemConfirmFrame : MonoBehaviour
{
	public BackgroundWidgetAdapter BackgroundWidget;
	public ButtonWidgetAdapter CancelButtonWidget;
	public ButtonWidgetAdapter BuyButtonWidget;
	public CostWidgetAdapter CostWidget;

	public UILabel itemTitle;
	public UILabel itemDesc;
    
    public GameObject _crateContainer;
    public GameObject _descriptionContainer;

    private StoreType _storeType;
	private IPurchasableItem _storeItem;
    private IRewardableTransaction _storeTransaction;
    /// <summary>
    /// True only after the shield replace dialog is forced, so the back button can cancel the
    /// attempt.
    /// </summary>
    private bool _BackButtonEnabled;
    /// <summary>
    /// Cleared on the first Buy click, so repeated clicks do nothing until HandleCancelTransaction
    /// sets it again.
    /// </summary>
    private bool _purchaseActive = true;
    
    /// <summary>
    /// Passing true disables the description's alpha tween and false enables it; either way the
    /// tween is reset to its start.
    /// </summary>
    public void SetDescriptionVisibility(bool visible)
    {
        if (_descriptionContainer != null)
        {
            TweenAlpha tweenAlpha = _descriptionContainer.transform.GetComponent<TweenAlpha>();
            Assert.Test(tweenAlpha, "Missing TweenAlpha component in the InformationComponent in the PurchaseConfirmContainer prefab");
            tweenAlpha.enabled = !visible;
            tweenAlpha.ResetToBeginning();
        }
    }
    
	public void Activate(StoreType storeType, IPurchasableItem storeItem)
	{
		_storeType = storeType;
		_storeItem = storeItem;
		itemTitle.text = storeItem.GetTitle();
        itemDesc.text = storeItem.GetDescription();
        // Stays registered until OnDestroy detaches it.
        GameManager.EventManager.AddListener<BackButtonEvent>(HandleBackButton, Cytera.Core.EventManager.Priority.HIGH);
        CostWidget.SetCost(storeItem, true);

        SetDescriptionVisibility(true);

        CancelButtonWidget.SetHandler(HandleCancelClick);
        BuyButtonWidget.SetHandler(HandleBuyClick);
        
        _purchaseActive = true;
	}


    private void OnDestroy()
    {
        GameManager.DetachListener<BackButtonEvent>(HandleBackButton);
        _storeItem = null;
    }

    /// <summary>
    /// In-app items are recognized by type first, before the store type is checked.
    /// </summary>
    private void HandleBuyClick()
    {
        if(_purchaseActive)
        {
            _purchaseActive = false;
            if(_storeItem is InAppPurchaseInstance)
            {
                ProcessInAppPurchase();
            }
            else if(_storeType == StoreType.ShieldsShop)
            {
                ProcessShieldPurchase();
            }
            else
            {
                ProcessStorePurchase();
            }
        }
    }

    /// <summary>
    /// If the player still has shields, a warning dialog decides: Yes continues to the store
    /// purchase and No cancels. With no shields left, the purchase goes ahead directly.
    /// </summary>
    private void ProcessShieldPurchase()
    {
        if(GameManager.Player.PVPManager().ShieldsRemaining() > 0)
        {
            ShieldsReplaceWarningDialog dlg = GameManager.DialogManager.ForceDialog<ShieldsReplaceWarningDialog>();
            dlg.OnClickYes = ProcessStorePurchase;
            dlg.OnClickNo = HandleCancelTransaction;
            _BackButtonEnabled = true;
        }
        else
        {
            ProcessStorePurchase();
        }
    }

    /// <summary>
    /// Hands the product id to the in-app shop service with completion and cancel callbacks; throws
    /// when the item is not an in-app purchase.
    /// </summary>
    private void ProcessInAppPurchase()
    {
        InAppPurchaseInstance purchase = _storeItem as InAppPurchaseInstance;
        if(purchase == null)
        {
            throw new System.ApplicationException("[ConfirmPurchase] Invalid store item. Cannot Process.");
        }
        InAppShopService shopService = (InAppShopService)ServiceLocator.GetService<IInAppShopService>();
        shopService.Purchase(purchase.ProductId, HandleCompleteTransaction, HandleCancelTransaction);
    }

    /// <summary>
    /// Queues a transaction only when the currency check passes; the check is given
    /// HandleCancelTransaction, which resets the Buy guard. Items that are not StoreItemInstance
    /// throw.
    /// </summary>
    private void ProcessStorePurchase()
    {
        StoreItemInstance purchase = _storeItem as StoreItemInstance;
        if (purchase == null) 
        {
            throw new System.ApplicationException("[ConfirmPurchase] Invalid store item. Cannot Process.");
        }
        //Check currency and queue the purchase
        if(GameManager.Player.CurrencyManager().CheckCurrency(purchase, true, HandleCancelTransaction))
        {
            PurchaseStoreItemTransaction test = new PurchaseStoreItemTransaction(purchase);
            test.OnServerComplete += HandleCompleteTransaction;
            test.OnTransactionInvalidated += HandleInvalidatedTransaction;
            GameManager.TransactionManager.QueueTransaction(test);
        }
    }

    /// <summary>
    /// Shield and donation purchases go straight to the storefront's after-purchase context. Every
    /// other store goes to a StoreDisplayState built from the transaction cast to a rewardable
    /// transaction, which is null when the cast fails.
    /// </summary>
    private void HandleCompleteTransaction(IPlayerTransaction tran)
    {
        SceneContext context = null;
        if (_storeType == StoreType.ShieldsShop || _storeType == StoreType.DonationShop)
        {
            context = StoreSceneManager.Instance.StorefrontFrame.GetContextAfterPurchase(_storeType);
        }
        else
        {
            IRewardableTransaction rewardTransaction = tran as IRewardableTransaction;
            context = new StoreDisplayState(_storeType, rewardTransaction);
        }
        _storeItem.ShowPurchaseFullText();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(context, true));
    }

    /// <summary>
    /// Acts only for the bounty shop: it queues and flushes a battle-history-viewed update, then
    /// forces the lost-bounties dialog. Other store types do nothing here.
    /// </summary>
    private void HandleInvalidatedTransaction(IPlayerTransaction tran)
    {
        if(_storeType == StoreType.BountyShop)
        {
            _BackButtonEnabled = false;
            //Run update battle history
            GameManager.TransactionManager.QueueTransaction(
                    new UpdateBattleHistoryViewedTransaction(GameManager.Player.PVPManager().GetLastViewed()));
            GameManager.TransactionManager.FlushAll();
            GameManager.DialogManager.ForceDialog<PVPLostBountiesDialog>();
        }
    }

    /// <summary>
    /// Cancels only while back is enabled; returns false in every case.
    /// </summary>
    private bool HandleBackButton(BackButtonEvent evt)
    {
        if(_BackButtonEnabled)
        {
            HandleCancelTransaction();
        }
        return false;
    }

    private void HandleCancelTransaction()
    {
        _purchaseActive = true;
        _BackButtonEnabled = false;
    }

    /// <summary>
    /// Returns to the store view of the same store type, passing an empty string and null for the
    /// other StoreState arguments.
    /// </summary>
    private void HandleCancelClick()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new StoreState(_storeType, string.Empty, null), false));
    }
}
