/*
 * Builds the in-app purchase item list from data prototypes, sorted by price, and rebuilds it
 * whenever an InAppShopUpdatedEvent arrives. Only the purchase record from the base class is
 * saved. LoadData attaches the event listener and Cleanup detaches it.
 */
using System;
using System.Collections.Generic;

/**
* Manager to house  all of the functionality for the NG IAP system.
*/
public class IAPManager : AbstractPurchaseCountManager, IPlayerData
{
    readonly List<InAppPurchaseInstance> _items = new List<InAppPurchaseInstance>();

    public IAPManager() { }


    public void Cleanup()
    {
        GameManager.DetachListener<InAppShopUpdatedEvent>(HandleInAppShopUpdated);
    }


    public List<InAppPurchaseInstance> GetItems(bool onlyAvailable = true)
    {
        if (onlyAvailable)
        {
            // FindAll returns a new filtered list, while the unfiltered branch returns the live
            // list.
            return _items.FindAll(obj => obj.IsAvailable());
        }
        return _items;
    }

    public void LoadData(SimpleJSON.JSONNode data)
    {
        LoadPurchases(data);
        LoadItems();
        GameManager.AddListener<InAppShopUpdatedEvent>(HandleInAppShopUpdated);
    }

    /**
    * Create all of the Prototype's (ItemData) and then sort them for_display purposes.
    */
    void LoadItems()
    {
        _items.Clear();

        foreach (InAppPurchasePrototype proto in GameManager.DataManager.GetInAppPurchaseItems())
        {
            _items.Add(new InAppPurchaseInstance(proto));
        }

        // Orders items by ascending price; List.Sort is not stable, so items with equal prices may
        // change order.
        _items.Sort((x, y) => x.Price.CompareTo(y.Price));
    }


    private bool HandleInAppShopUpdated(InAppShopUpdatedEvent evt)
    {
        Cytera.Core.GameLog.Log("[IAPManager] Received InAppShopUpdatedEvent, updating item list", "IN_APP_SHOP");
        LoadItems();
        return false;
    }

    public object AsData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["purchased"] = _purchases;

        return data;
    }
}
