/*
 * Purchase confirmation step of the store: entering shows the item's crate and the confirm frame,
 * and back returns to the storefront of the same store type.
 */
using System;
using UnityEngine;
using Cytera.Core;

public class StoreConfirmState : BaseStoreState
{
	private IPurchasableItem _storeItem;

	private GameObject _crateObject;

	public StoreConfirmState (StoreType storeType, IPurchasableItem storeItem, GameObject crateObject = null) : base (storeType)
	{
		_storeItem = storeItem;
		_crateObject = crateObject;
	}

	public override SceneContextId ContextId {
		get {
			return SceneContextId.ShopConfirm;
		}
	}

	public override void LeaveState (SceneContextId nextState)
	{
		// The crate is destroyed only when going back to the storefront; leaving for any other
		// context keeps it alive.
		if (nextState == SceneContextId.Shop) {
			UnityEngine.Object.Destroy (_crateObject);
			_crateObject = null;
		}
	}

	public override void EnterState (SceneContextId previousContext)
	{
		// Reuses a crate passed in by the caller; otherwise it builds one from the item through
		// StoreHelper.
		if (_crateObject == null) {
			_crateObject = StoreHelper.GetCrateObject (_storeItem);
		}

		StoreSceneManager.Instance.SetActiveCrate (_crateObject);
		StoreSceneManager.Instance.SwapFromPurchaseToConfirm ();
		StoreSceneManager.Instance.PurchaseItemConfirmFrame.Activate (_storeType, _storeItem);
	}

	public override string BreadcrumbParam ()
	{
		if (_storeItem == null) {
			return string.Empty;
		}

		return _storeItem.GetPrototypeId ();
	}

	public override bool HandleBackButton ()
	{
		// Constructing this StoreState also resets the shared static return context to null.
		GameManager.EventManager.QueueEvent (new ChangeUIStateEvent (new StoreState (_storeType, string.Empty, null)));
		return true;
	}
}
