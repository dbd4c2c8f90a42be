/*
 * Wraps a store item as an inventory item. Name and description come from the item's Title and
 * Desc, and the seen key is a fixed string.
 */
using UnityEngine;
using Cytera.Core;

public class CrateStoreInstance : IInventoryItem  
{
	protected StoreItemInstance _item;
	
	public CrateStoreInstance(StoreItemInstance item)
	{
		_item = item;
	}

	#region IInventoryItem implementation
	/// <summary>
	/// Instance and prototype ids are both the item's prototype id, so two wrappers around the same
	/// product report the same instance id.
	/// </summary>
	public string GetInstanceId()
	{
		return _item.GetPrototypeId();
	}
	public string GetPrototypeId()
	{
		return _item.GetPrototypeId();
	}
	public string GetName()
	{
		return _item.Title;
	}
	public string Description()
	{
		return _item.Desc;
	}
	public string SeenKey()
	{
		return "seen";
	}
	/// <summary>
	/// Returns null and leaves the texture unchanged.
	/// </summary>
	public TextureResourceSwapper ApplyToTexture(UITexture tex, TextureResourceId.Size size)
	{
		return null;
	}
	#endregion

}
