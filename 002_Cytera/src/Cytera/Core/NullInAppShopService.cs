/*
 * In-app shop stub that logs purchases and transactions under IN_APP_SHOP without contacting any
 * store. It reports that payments are possible and finds no product for any id. Its product list
 * exists only after InitInAppContent has run.
 */
using UnityEngine;

using System.Collections.Generic;

using Cytera.Core;

namespace Cytera.Core
{
	public class NullInAppShopService : IInAppShopService
	{
	    #region Member Data

	    /// <summary>
	    /// Null until InitInAppContent runs; after that an empty list that nothing here fills.
	    /// </summary>
	    private List<InAppProduct> mInAppProductList;

	    #endregion

	    public NullInAppShopService ()
		{
		}

	    public void Update()
	    {
	    }

	    public void loginDialogShow()
		{
		}

	// Store Setup
	    public void InitInAppContent()
		{
			GameLog.Log("NullInAppShopService::InitInAppContent", "IN_APP_SHOP");
	        // Each call replaces the list with a new empty one.
	        mInAppProductList = new List<InAppProduct>();
        }

	// Product Details
	    public void Purchase(string productId)
		{
			GameLog.Log("NullInAppShopService::Purchase:" + productId, "IN_APP_SHOP");
		}

	    public bool CanMakePayments()
		{
			GameLog.Log("NullInAppShopService::CanMakePayments", "IN_APP_SHOP");
			// Reporting true lets purchase flows go on to Purchase, which only logs.
			return true;
		}

	// Transactions
	    public void AddTransactionToConfirm(InAppTransaction inAppTransaction)
		{
			// Reading transactionIdentifier means a null transaction throws here.
			GameLog.Log("NullInAppShopService::AddTransactionToConfirm:" + inAppTransaction.transactionIdentifier, "IN_APP_SHOP");
		}

	    public void FinishPendingTransaction(string transactionIdentifier)
		{
			GameLog.Log("NullInAppShopService::finishPendingTransaction", "IN_APP_SHOP");
		}

	    public List<InAppProduct> GetPossibleInAppProductList()
	    {
			GameLog.Log("NullInAppShopService::GetPossibleInAppProductList", "IN_APP_SHOP");
	        // Before InitInAppContent this returns null; after it, the current empty list
	        // instance.
	        return mInAppProductList;
	    }

	    public InAppProduct GetInAppProduct(string itemId)
		{
	        return null;
		}
	}
}
