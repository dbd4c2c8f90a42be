/*
 * Drives in-app purchases through one store platform chosen at construction: simulated, Amazon or
 * Android. The constructor registers this object for platform callbacks, initializes the platform
 * and requests product data for the player's IAP items; the product list is filled only when
 * productListReceivedEvent runs, which also queues InAppShopUpdatedEvent. Purchase keeps one pair
 * of completion and cancel callbacks at a time; purchaseSuccessful turns the platform transaction
 * into a ConfirmInAppPurchaseTransaction on the transaction manager, while purchaseFailed and
 * purchaseCancelled clear the callbacks. Transactions given to AddTransactionToConfirm are retried
 * from Update, the head of the queue each time, until FinishPendingTransaction removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;

public class InAppShopService : IInAppShopService
{
    /// <summary>
    /// Realtime moment, in seconds since startup, after which Update next looks at the confirmation
    /// queue; zero until the constructor sets it.
    /// </summary>
    private float mDelayToCheckWaitingConfirmation = 0f;
    private TransactionCancelDelegate mOnCancel;
    /// <summary>
    /// Callbacks for the single purchase in flight. A non-null mOnComplete makes Purchase drop new
    /// requests, so a purchase started with a null OnComplete does not block the next one.
    /// </summary>
    private TransactionCompleteDelegate mOnComplete;

    private IInAppShopPlatform	mInAppShopPlatform;
    /// <summary>
    /// Products returned by the platform; null until productListReceivedEvent runs, and Purchase
    /// and Update both treat null as having no shop.
    /// </summary>
    private List<InAppProduct>  mInAppProductList;
    /// <summary>
    /// Transactions waiting for another confirmation attempt; only index 0 is retried per check.
    /// </summary>
    private List<InAppTransaction> mTransactionToConfirmList = new List<InAppTransaction>();
    /// <summary>
    /// Seconds between retry checks, so 120 means one attempt every two minutes at most.
    /// </summary>
    private int DELAY_TO_CHECK_WAITING_CONFIRMATION = 120; //  control seconds between check T_T

    /// <summary>
    /// Order matters: the platform must exist before callbacks are registered, and registration
    /// comes before init and the product request so that their results reach this object.
    /// </summary>
    public InAppShopService()
    {
        SetupShopPlatform();
        mInAppShopPlatform.RegisterCallBacks( this );
        mInAppShopPlatform.init();
        // The result is only logged here; nothing is stored.
        CanMakePayments();

        InitInAppContent();
        // The first retry check is scheduled 120 seconds after construction.
        mDelayToCheckWaitingConfirmation = Time.realtimeSinceStartup + DELAY_TO_CHECK_WAITING_CONFIRMATION;
    }

    /// <summary>
    /// A finalizer runs only when the garbage collector finalizes this object, so unregistering
    /// happens at no fixed time.
    /// </summary>
    ~InAppShopService()
    {
        mInAppShopPlatform.UnRegisterCallBacks( this );
    }
    
    /// <summary>
    /// The SIMULATE_PURCHASES flag wins over the platform check; otherwise Amazon clients get the
    /// Amazon platform and every other client the Android one.
    /// </summary>
    private void SetupShopPlatform()
    {
        if( Configure.GetBool("SIMULATE_PURCHASES", false) )
        {
            mInAppShopPlatform = new InAppShopPlatform_simulate();
        }
        else
        {   
            if (ServiceLocator.GetService<IPlatformService>(false).IsAmazonClient())
            {
                mInAppShopPlatform = new InAppShopPlatform_amazon();
            }
            else
            {
                mInAppShopPlatform = new InAppShopPlatform_android();
            }
        }
    } 

    /// <summary>
    /// Linear search by productIdentifier; returns null when the list has not arrived yet or no
    /// product matches.
    /// </summary>
    public InAppProduct GetInAppProduct( string itemId )
    {        
        GameLog.Log("InAppShopService::GetInAppProduct:" + itemId + " mInAppProductList:"+mInAppProductList,"IN_APP_SHOP");
    	if(mInAppProductList != null)
    	{
    		return mInAppProductList.Find( obj => obj.productIdentifier == itemId);
    	}
    	return null;
    }

    public bool  CanMakePayments()
    {
        bool paymentsEnabled = mInAppShopPlatform.CanMakePayments();
        GameLog.Log ("InAppShopService::CanMakePayments:" + paymentsEnabled, "IN_APP_SHOP");

        return paymentsEnabled;
    }

    /// <summary>
    /// Collects one product id per IAP item from GetItems(true) into an array of exactly that size
    /// and asks the platform for their data; nothing is returned here.
    /// </summary>
    public void InitInAppContent()
    {
        GameLog.Log("InitInAppContent - StoreItemsPrototypeList:","IN_APP_SHOP");

        int current = 0;
        List<InAppPurchaseInstance> iapItems = GameManager.Player.IAPManager().GetItems(true);
        string[] productIds = new string[iapItems.Count];
        foreach(InAppPurchaseInstance item in iapItems)
        {
            GameLog.Log("  id:" + item.ProductId,"IN_APP_SHOP");
            productIds[current++] = item.ProductId;
        }
        mInAppShopPlatform.requestProductData(productIds);
    }
    
    /// <summary>
    /// Returns the stored list itself, which is null before the products arrive.
    /// </summary>
    public List<InAppProduct> GetPossibleInAppProductList()
    {
        return mInAppProductList;
    }

    public void Purchase( string productId)
    {
        Purchase( productId, null, null);
    }

    /// <summary>
    /// Checks run in order: a restricted account shows ChildAccountActiveDialog, then a missing or
    /// empty product list shows NoInAppShopDialog, and both call OnCancel and stop before the
    /// platform is contacted.
    /// </summary>
    public void Purchase(string productId, TransactionCompleteDelegate OnComplete, TransactionCancelDelegate OnCancel)
    {
        if(ServiceLocator.GetService<IPlatformService>(false).IsRestrictedAccount())
        {
            GameLog.Log("InAppShopService - restricted mode purchasing:" + productId,"IN_APP_SHOP");
            GameManager.DialogManager.ForceDialog<ChildAccountActiveDialog>(null);
            if(OnCancel != null)
                OnCancel();
            return;
        }

        // True when no products have been received yet or the received list is empty.
        if(mInAppProductList == null || (mInAppProductList != null && mInAppProductList.Count == 0))
        {
            GameManager.DialogManager.ForceDialog<NoInAppShopDialog>(null);
            if(OnCancel != null)
                OnCancel();
            return;
        }

        LoadingIndicator.StartIndicator();

        GameLog.Log("InAppShopService - Purchase:" + productId, "IN_APP_SHOP");

        // Only one purchase with a completion callback can be open at a time; a second request
        // returns here.
        if(mOnComplete != null)
        {
            GameLog.Log("InAppShopService - different transaction in run!","IN_APP_SHOP");
            return;
        }

        mOnCancel = OnCancel;
        mOnComplete = OnComplete;

        mInAppShopPlatform.purchaseProduct( productId );
    }

    /// <summary>
    /// Queues the transaction and sets the check time to now, so the next Update retries at once
    /// instead of waiting the full interval.
    /// </summary>
    public void AddTransactionToConfirm(InAppTransaction inAppTransaction)
    {
        GameLog.Log("InAppShopService - AddTransactionToConfirm:" + inAppTransaction.transactionIdentifier,"IN_APP_SHOP");

        mTransactionToConfirmList.Add(inAppTransaction);
        mDelayToCheckWaitingConfirmation = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// When the check time has passed, retries only the first queued transaction, and only once
    /// products exist, then schedules the next check 120 s later whether or not anything ran.
    /// Example: with three queued transactions the head is retried every 120 s until
    /// FinishPendingTransaction removes it, and only then does the next one move up.
    /// </summary>
    public void	Update()
    {       
        // Try to reconfirm transactions that timed out when we tried to confirm them 
        if( mDelayToCheckWaitingConfirmation < Time.realtimeSinceStartup)
        { 
            if(mTransactionToConfirmList.Count > 0 && mInAppProductList != null)
            {
                GameLog.Log("InAppShopService - processing transaction:" + mTransactionToConfirmList[0].transactionIdentifier,"IN_APP_SHOP");
                tryConfirmTransaction(mTransactionToConfirmList[0]);
            }         
            mDelayToCheckWaitingConfirmation = Time.realtimeSinceStartup + DELAY_TO_CHECK_WAITING_CONFIRMATION;
        }       
    }

    // this method has a strong couple with eventArg from platform interface
    public void FinishPendingTransaction(string transactionIdentifier)
    {   
        GameLog.Log("InAppShopService::FinishPendingTransaction:" + transactionIdentifier, "IN_APP_SHOP");

        // The platform is told first; the local queue is cleaned afterwards.
        mInAppShopPlatform.FinishPendingTransaction( transactionIdentifier );             
        
        // Removes only the first match; an id that was never queued is ignored.
        InAppTransaction resultToRemove = mTransactionToConfirmList.Find( obj => obj.transactionIdentifier == transactionIdentifier );
        if( resultToRemove != null )
            mTransactionToConfirmList.Remove(resultToRemove);
    }

    /// <summary>
    /// Matches the transaction to both the player's IAP item from GetItems(false) and the received
    /// product; if either is missing, a ResetToMainErrorEvent with the system error text is queued
    /// and nothing is confirmed.
    /// </summary>
    private void tryConfirmTransaction(InAppTransaction transaction)
    {
        GameLog.Log("InAppShopService::tryConfirmTransaction product: " + transaction.productIdentifier, "IN_APP_SHOP");

        List<InAppPurchaseInstance> iapItems = GameManager.Player.IAPManager().GetItems(false);
        InAppPurchaseInstance item = iapItems.Find( obj => obj.ProductId == transaction.productIdentifier);
        if(item == null)
        {
            GameManager.EventManager.QueueEvent( new ResetToMainErrorEvent(GameManager.TextManager.GetText("SYSTEM_ERROR_BODY", true), "[InAppShopService] Failed to locate InAppPurchaseInstance with ProductId " + transaction.productIdentifier) );
            return;
        }

        InAppProduct product = mInAppProductList.Find( obj => obj.productIdentifier == transaction.productIdentifier );
        if(product == null)
        {
            GameManager.EventManager.QueueEvent( new ResetToMainErrorEvent(GameManager.TextManager.GetText("SYSTEM_ERROR_BODY", true), "[InAppShopService] Failed to locate InAppProduct with productIdentifier " + transaction.productIdentifier) );
            return;
        }

        ConfirmInAppPurchaseTransaction confirmTransaction = new ConfirmInAppPurchaseTransaction(item, transaction, product);
        // The stored completion callback moves to the server transaction's OnServerComplete and is
        // then cleared, so a new purchase can start; mOnCancel keeps its value.
        if(mOnComplete != null)
        {
            confirmTransaction.OnServerComplete += mOnComplete;
        }

        GameManager.TransactionManager.QueueTransaction(confirmTransaction); 
        mOnComplete = null;
    }

    /// <summary>
    /// Stops the indicator, confirms the transaction, then marks the player as having spent money.
    /// IBurstlyService is told too only when BURSTLY is on, KILLSWITCH_BURSTLY is 0 (a missing
    /// value counts as -1) and the age gate allows it.
    /// </summary>
    public void purchaseSuccessful(InAppTransaction transaction)
    {
        LoadingIndicator.StopIndicator(true);

        GameLog.Log("InAppShopServicepurchased product: " + transaction.productIdentifier, "IN_APP_SHOP");

        tryConfirmTransaction(transaction);

        if(Configure.GetBool("BURSTLY", false) && Configure.GetInt("KILLSWITCH_BURSTLY", -1) == 0 && GameManager.AgeGateManager.IsBurstlyAllowed())
        {
            ServiceLocator.GetService<IBurstlyService>(false).SetEverSpentMoney(true);
        }
        NetworkUtils.Instance.everSpentMoney = true;
    }

    /// <summary>
    /// Replaces any earlier list with the platform's result, then broadcasts the change through the
    /// event queue.
    /// </summary>
    public void productListReceivedEvent(List<InAppProduct> productList)
    {
        GameLog.Log("InAppShopService::productListReceivedEvent. total products received: " + productList.Count, "IN_APP_SHOP");
        
        this.mInAppProductList = productList;
        foreach (InAppProduct product in productList) 
        {
            GameLog.Log( product.ToString() + "\n", "IN_APP_SHOP" );
        }
        
        // broadcast the change event
        GameManager.EventManager.QueueEvent( new InAppShopUpdatedEvent() );
    }

    /// <summary>
    /// Only logs; the product list keeps its previous value, possibly null.
    /// </summary>
    public void productListRequestFailed(string error)
    {
        GameLog.Log("InAppShopService::productListRequestFailed: " + error, "IN_APP_SHOP");
    }

    /// <summary>
    /// The cancel callback runs before both callbacks are cleared. An error text containing the
    /// not-received phrase also shows NoInAppShopDialog.
    /// </summary>
    public void purchaseFailed(string error)
    {
        LoadingIndicator.StopIndicator(true);
        
        GameLog.Log("InAppShopService::purchase failed with error: " + error, "IN_APP_SHOP");
        
        if(mOnCancel != null)
        {
            mOnCancel();
        }

        mOnCancel = null;
        mOnComplete = null;

        if(error.Contains("products have not yet been received"))
        {
            GameManager.DialogManager.ForceDialog<NoInAppShopDialog>(null);
        }        
    } 

    /// <summary>
    /// Same cleanup as purchaseFailed, but never shows a dialog.
    /// </summary>
    public void purchaseCancelled(string error)
    {
        LoadingIndicator.StopIndicator(true);
        
        GameLog.Log("InAppShopService::purchase cancelled with error: " + error, "IN_APP_SHOP");
        
        if(mOnCancel != null)
        {
            mOnCancel();
        }

        mOnCancel = null;
        mOnComplete = null;
    }

    public void restoreTransactionsFailed(string error)
    {
        GameLog.Log("InAppShopServicerestoreTransactionsFailed: " + error, "IN_APP_SHOP");
    }
    
    public void restoreTransactionsFinished()
    {
        GameLog.Log("InAppShopServicerestoreTransactionsFinished", "IN_APP_SHOP");
    }

    /// <summary>
    /// Hides the loading indicator only while a purchase with a completion callback is open; the
    /// callbacks stay set.
    /// </summary>
    public void loginDialogShow()
    {
        if(mOnComplete != null)
        {
            LoadingIndicator.StopIndicator(true);
        }        
    }
}
