/*
 * Counts purchases per prototype id, keyed directly by string or through an item's GetPrototypeId,
 * and can seed the counts from saved JSON.
 */
using System.Collections.Generic;
using SimpleJSON;

public class AbstractPurchaseCountManager
{
    protected Dictionary<string, int> _purchases = new Dictionary<string, int>(); 

    public void RegisterPurchase(IPurchasableItem item)
    {
        RegisterPurchase(item.GetPrototypeId());
    }

    public void RegisterPurchase(string key)
    {
        if (_purchases.ContainsKey(key))
        {
            _purchases[key]++;
        }
        else
        {
            _purchases[key] = 1;
        }
    }

    public int PurchaseCount(IPurchasableItem item)
    {
        return PurchaseCount(item.GetPrototypeId());
    }

    public int PurchaseCount(string key)
    {
        if (_purchases.ContainsKey(key))
        {
            return _purchases[key];
        }

        // A key that was never purchased reports zero.
        return 0;
    }

    protected void LoadPurchases(JSONNode data)
    {
        var purchased = data["purchased"] as JSONClass;

        if (purchased != null)
        {
            foreach (var pair in purchased.GetDictionary())
            {
                // Add throws if a key is already counted, so loading expects these ids to have no
                // registered counts yet. A missing or non-object "purchased" node leaves the
                // counts untouched.
                _purchases.Add(pair.Key, pair.Value.AsInt);
            }
        }
    }
}
