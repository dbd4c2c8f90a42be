/*
 * Manages store items and the player's purchase records. Purchases are loaded and saved through
 * the base class's _purchases, and store item instances are built from prototypes when they are
 * needed. GetItems rebuilds the item list on every call, then returns the available items of one
 * store type sorted by Order. GetItemById builds the list only when it is empty, and returns the
 * matching item or null.
 */
using System.Collections.Generic;
using Cytera.Core;
using SimpleJSON;

public class StoreManager : AbstractPurchaseCountManager, IPlayerData
{
	private List<StoreItemInstance> _items = new List<StoreItemInstance>();

	public StoreManager()
	{
	}

	public List<StoreItemInstance> GetItems(StoreType storeType)
	{
		DoLoadData( true );
		
		List<StoreItemInstance> stateFilter = _items.FindAll (delegate(StoreItemInstance obj) 
		{
			return obj.StoreType == storeType && obj.IsAvailable();
		});
		
		stateFilter.Sort (delegate(StoreItemInstance x, StoreItemInstance y)
		{
			return x.Order.CompareTo( y.Order );
		});

		return stateFilter;
	}
	
	public StoreItemInstance GetItemById(string itemId)
	{
		DoLoadData( false );

		StoreItemInstance item = _items.Find(delegate(StoreItemInstance obj)
		{
			// A null itemId throws a NullReferenceException here, because CompareTo is called on
			// it.
			return (itemId.CompareTo(obj.GetPrototypeId()) == 0);
		});
		
		return item;
	}
	public void LoadData(JSONNode data)
	{
		LoadPurchases( data );
	}

	public object AsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();

		dictionary["purchased"] = _purchases;

		return dictionary;
	}

	private void DoLoadData(bool forceClear)
	{
		if (forceClear || _items.Count == 0)
		{
			_items.Clear();
			foreach (StoreItemPrototype itemProto in GameManager.DataManager.GetStoreItems())
			{
				StoreItemInstance itemInstance = new StoreItemInstance(itemProto);

				_items.Add( itemInstance );
			}
		}
	}
}
