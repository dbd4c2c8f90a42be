/*
 * Wraps a real-money purchase prototype for the shop. It exposes prices and money amounts, turns a
 * purchase into currency-grant player changes, and acts as its own condition data source. The
 * platform product, used only for its formatted price string, is fetched lazily on first use.
 * Availability, lock state and lock text go through a ConditionChecker that exists only when the
 * prototype lists conditions, and the instance itself supplies that checker with player level and
 * purchase count.
 */
using Cytera.Core;
using UnityEngine;
using System.Collections.Generic;

public class InAppPurchaseInstance : IConditionDataSource, IPurchasableItem
{
	/// <summary>
	/// Left null when the prototype has no condition units; the availability methods then default
	/// to available and unlocked.
	/// </summary>
	private ConditionChecker _conditionChecker;
	private InAppProduct _inAppProduct;

	public InAppPurchaseInstance(InAppPurchasePrototype proto)
	{
		_prototype = proto;

		if (proto.conditionUnits.Count > 0)
		{
			// Passes this instance as the data source, so the checker can call back into GetLevel
			// and GetNumberOfUses.
			_conditionChecker = new ConditionChecker(proto.conditionUnits, this);
		}
	}

	public InAppPurchasePrototype _prototype { get; private set; }

	/// <summary>
	/// Fetches the product only while the cached value is null, so a null result is looked up again
	/// on the next call.
	/// </summary>
	void GetInAppProduct()
	{
		if (_inAppProduct == null)
		{
            _inAppProduct = ServiceLocator.GetService<IInAppShopService>(true).GetInAppProduct(ProductId);
		}
	}

    public PackHighlightType GetHighlightType()
    {
        return _prototype.highlightType;
    }

    public string GetPrototypeId()
    {
        return _prototype.id;
    }

    public string ProductId
    {
        get { return _prototype.productId; }
    }

    public string Currency
    {
        get { return _prototype.currency; }
    }
    
    public float Price
    {
        get { return _prototype.price; }
    }

    public int HardMoney
    {
        get{ return _prototype.hardMoney; }
    }

    /// <summary>
    /// Includes the free bonus. For example, hardMoney 100 with hardMoneyFree 20 gives 120.
    /// </summary>
    public int TotalHardMoney
    {
        get { return _prototype.hardMoney + _prototype.hardMoneyFree; }
    }

    public int SoftMoney
    {
        get{ return _prototype.softMoney; }
    }

    public int TotalSoftMoney
    {
        get { return _prototype.softMoney + _prototype.softMoneyFree; }
    }

    public string GetTitle()
    {
        return GameManager.TextManager.GetTextByKey(_prototype.title);
    }

    public string GetDescription()
    {
        return GameManager.TextManager.GetTextByKey(_prototype.desc);
    }

    public string GetImage()
    {
        return _prototype.imageId;
    }

    public CurrencyType GetCurrency()
    {
        return CurrencyType.RealMoney;
    }

	public string GetFormattedPrice()
	{
		GetInAppProduct();
		if (_inAppProduct != null)
		{
			// A price of zero or less shows the localized free text, even when the store product
			// has its own price string.
			return this.Price <= 0.0f ? GameManager.TextManager.GetText("SHOP_PRICE_FREE") : _inAppProduct.formattedPrice;
		}
        else if (this.Price <= 0.0f)
		{
			return GameManager.TextManager.GetText("SHOP_PRICE_FREE");
		}
		else
		{
			// Without a store product the raw price is used with two decimals, so 4.99 gives
			// "4.99" and 5 gives "5.00".
			return this.Price.ToString("0.00");
		}
	}

    public float GetPrice()
    {
        return Price;
    }

    public void ShowPurchaseFullText()
    {
        // The token is set before the event is queued, so the GEMS_PURCHASED text can show the
        // total, free part included.
        GameManager.TextManager.SetTokenValue("GemAmount", (TotalHardMoney).ToString());
        GameManager.EventManager.QueueEvent(new FullScreenTextEvent("GEMS_PURCHASED", FlyText.Style.HELPER) );
    }

    public string GetStorePrefab()
    {
        return _prototype.storePrefab;
    }

    public List<string> GetAdvertText()
    {
        return _prototype.advertText;
    }

    public List<string> GetAdvertImages()
    {
        return _prototype.advertImages;
    }

    public bool ShowCountdown()
    {
        return _prototype.showCountdown;
    }

    public List<IPlayerChange> GetPurchaseChanges()
    {
        List<IPlayerChange> purchaseChanges = new List<IPlayerChange>();

        int hardMoneyValue = _prototype.hardMoney + _prototype.hardMoneyFree;
        // The guard keeps zero totals away from SetDelta, which would throw on any delta below 1.
        if (hardMoneyValue > 0)
        {
            ModifyHardMoneyChange hardMoneyChange = new ModifyHardMoneyChange();
            hardMoneyChange.SetDelta(hardMoneyValue);
            purchaseChanges.Add(hardMoneyChange);
        }

        int softMoneyValue = _prototype.softMoney + _prototype.softMoneyFree;
        if (softMoneyValue > 0)
        {
            ModifySoftMoneyChange softMoneyChange = new ModifySoftMoneyChange();
            softMoneyChange.SetDelta(softMoneyValue);
            purchaseChanges.Add(softMoneyChange);
        }

        // The list is empty when both totals are zero, and holds at most one hard money and one
        // soft money change.
        return purchaseChanges;
    }

    // Determines if purchasable item is available for purchase.
    public bool IsAvailable()
    {
        if (_conditionChecker != null)
        {
            // Not shown here: what the three flags passed to the condition checker mean.
            return _conditionChecker.IsAvailable(true, true, false);
        }
        return true;
    }

    public bool IsLocked()
    {
        if (_conditionChecker != null)
        {
            return _conditionChecker.IsLocked();
        }
        return false;
    }

    public string LockText()
    {
        if (_conditionChecker != null)
        {
            return _conditionChecker.LockText();
        }
        return null;
    }

    public int GetLevel()
    {
        return GameManager.Player.Level;
    }

    public int GetNumberOfUses()
    {
        return GameManager.Player.IAPManager().PurchaseCount(this);
    }
}
