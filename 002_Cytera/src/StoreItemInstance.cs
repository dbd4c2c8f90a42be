/*
 * Wraps a store prototype that is bought with in-game currency. It exposes cost, ordering and ad
 * content, and it loads the pack it sells on demand. Title, description and image come from a
 * PackSet built lazily from the prototype's pack id with quantity 1. Availability, lock state and
 * the countdown go through a ConditionChecker that exists only when the prototype has conditions,
 * and this instance supplies that checker's level and purchase count.
 */
using UnityEngine;
using System.Collections.Generic;
using Cytera.MobileNetwork;

public class StoreItemInstance : IConditionDataSource, IPurchasableItem
{
	private StoreItemPrototype _prototype;
		
	/// <summary>
	/// Null when the prototype lists no conditions; the availability methods then report available
	/// and unlocked.
	/// </summary>
	private ConditionChecker _conditionChecker;
		
    /// <summary>
    /// Built on first access by CheckLoadItem and kept afterwards.
    /// </summary>
    private PackSet _purchaseItem;

	public StoreItemInstance(StoreItemPrototype proto)
	{
		_prototype = proto;

		if (proto.conditionUnits.Count > 0)
		{
			_conditionChecker = new ConditionChecker(proto.conditionUnits, this);
		}
	}
	public string GetPrototypeId()
	{
		return _prototype.id;
	}
	
	public int Order
	{
		get { return _prototype.order; }
	}

	public StoreType StoreType
	{
		get { return _prototype.storeType; }
	}

	/// <summary>
	/// Reading this property builds the PackSet if it is not loaded yet.
	/// </summary>
	public string Title
	{
		get 
		{ 
			CheckLoadItem();
			return _purchaseItem.GetName(); 
		}
	}

	public string Desc
	{
		get 
		{ 
			CheckLoadItem();
			return _purchaseItem.Description(); 
		}
	}

	public string ImagePath
	{
		get 
		{ 
			CheckLoadItem();
			return _purchaseItem.ObjectPath();
		}
	}

	public string Pack
	{
		get 
		{ 
			return _prototype.pack; 
		}
	}

	public int Cost
	{
		get { return _prototype.baseCost; }
	}

	public CurrencyType CurrencyType
	{
		get { return _prototype.currencyType; }
	}
	

    
	private void CheckLoadItem()
	{
		if (_purchaseItem == null)
		{
            // Always quantity 1; the pack id comes straight from the prototype.
            _purchaseItem = new PackSet(_prototype.pack, 1);
	    }
	}

	public string GetTitle()
	{
		return Title;
	}
	
	public string GetDescription()
	{
		return Desc;
	}
	
	public string GetImage()
	{
		return ImagePath;
	}
	
	public CurrencyType GetCurrency()
	{
		return this.CurrencyType;
	}

	public float GetPrice()
	{
		// Multiplying by 1f turns the integer cost into a float. For example, cost 250 gives
		// 250.0.
		return 1f * Cost;
	}

	public string GetFormattedPrice()
	{
		// A plain integer string with no currency symbol or decimals, unlike the real-money price
		// text.
		return Cost.ToString();
	}

	public void ShowPurchaseFullText()
	{
		// Nothing is shown when the prototype has no purchase text key.
		if (!string.IsNullOrEmpty(_prototype.purchasedTextKey))
		{
			GameManager.EventManager.QueueEvent(new FullScreenTextEvent(_prototype.purchasedTextKey, FlyText.Style.BONUS) );
		}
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
		
	public long GetSecondsRemaining()
	{
		// Reads the condition checker directly, unlike the availability methods, which check it
		// for null first.
		return _conditionChecker.GetSecondsUntilEndRemaining();
	}

    // Determines if purchasable item is available for purchase.
    public bool IsAvailable()
    {
        if (_conditionChecker != null)
        {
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
        // Purchases are counted by the store manager, the source the condition checker reads
        // through this instance.
        return GameManager.Player.StoreManager().PurchaseCount(this);
    }
}
