/*
 * Storefront state for a StoreType. Entering picks the title and hint keys, loads the item list
 * and activates the storefront frame. Gem store items come from the IAP manager and are refreshed
 * on InAppShopUpdatedEvent; that subscription is made in EnterState and removed in LeaveState.
 * Other store types read their items from the store manager once, and back picks a destination by
 * store type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;

public class StoreState : BaseStoreState
{
	/// <summary>
	/// Static, so each StoreState constructor overwrites it for all instances; a StoreState built
	/// without a return context clears it to null.
	/// </summary>
	protected static SceneContext _returnContext = null;

	protected string _hintTitleKey;
	protected string _hintTextKey;

	protected string _selectedItemId;

	/// <summary>
	/// Recorded on entry; HandleBackButton uses it to tell whether the player came from a battle.
	/// </summary>
	protected SceneContextId _previousContext;

	public StoreState (StoreType storeType = StoreType.CardShop, string selectedItemId = "", SceneContext returnContext = null) : base (storeType)
	{
		_selectedItemId = selectedItemId;
		_returnContext = returnContext;
	}

	public override SceneContextId ContextId {
		get {
			return SceneContextId.Shop;
		}
	}


	public override void EnterState (SceneContextId previousContext)
	{
		_previousContext = previousContext;

		sceneMgr.SwapFrames (sceneMgr.StorefrontFrame.gameObject);

		string titleKey;
		// CardShop and any type not listed use the card store keys. The hint keys are stored for
		// HandleHintButton, so a hint requested before EnterState passes null keys.
		switch (_storeType) {
			case StoreType.InAppShop: 
				titleKey = "STORE_GEMS_TITLE";
				_hintTitleKey = "HINT_SCREEN_GEM_STORE_TITLE";
				_hintTextKey = "HINT_SCREEN_GEM_STORE_BODY";
				break;
			case StoreType.ShieldsShop: 
				titleKey = "STORE_SHIELDS_TITLE";
				_hintTitleKey = "HINT_SCREEN_SHIELDS_STORE_TITLE";
				_hintTextKey = "HINT_SCREEN_SHIELDS_STORE_BODY";
				break;
			case StoreType.BountyShop:
				titleKey = "STORE_PVP_TITLE";
				_hintTitleKey = "HINT_SCREEN_BOUNTIES_STORE_TITLE";
				_hintTextKey = "HINT_SCREEN_BOUNTIES_STORE_BODY";
				break;

			default:
				titleKey = "STORE_CARDS_TITLE";
				_hintTitleKey = "HINT_SCREEN_CARD_STORE_TITLE";
				_hintTextKey = "HINT_SCREEN_CARD_STORE_BODY";
				break;
		}
		TitleBar.SetText (GameManager.TextManager.GetText (titleKey), null, false);


		List<IPurchasableItem> items;

		if (_storeType == StoreType.InAppShop) {
			// The typed range variable casts each item to InAppPurchaseInstance, so an item of any
			// other type throws InvalidCastException.
			items = new List<IPurchasableItem> ((from InAppPurchaseInstance n in GameManager.Player.IAPManager().GetItems (true) select (IPurchasableItem)n));
			GameManager.AddListener<InAppShopUpdatedEvent> (HandleInAppUpdated, EventManager.Priority.DEFAULT);
		} else {
			items = new List<IPurchasableItem> ((from StoreItemInstance n in GameManager.Player.StoreManager ().GetItems (_storeType) select (IPurchasableItem)n));
		}
		sceneMgr.StorefrontFrame.Activate (_storeType, items, _selectedItemId, _returnContext);

		// For the gem store, when the age gate's IAP check allows it, a native disclaimer appears
		// on entry: cancel takes the back-button path out of the store, and confirm records the
		// gate through ConfirmIapGate.
		if(_storeType == StoreType.InAppShop && GameManager.AgeGateManager.IsIapGateAllowed()){
			ServiceLocator.GetService<IPlatformService>().ShowNativeDialog(
				GameManager.TextManager.GetText("OFT_DISCLAIMER_TITLE"),
				GameManager.TextManager.GetText("OFT_DISCLAIMER_BODY"), 
			    GameManager.TextManager.GetText("OFT_DISCLAIMER_CANCEL"), 
			    GameManager.TextManager.GetText("OFT_DISCLAIMER_CONFIRM"),
			    delegate(bool dialogResult) {
                    GameLog.Log("StoreState activate shop:" + dialogResult);
					if(!dialogResult){ //NO.
						HandleBackButton();;
					}else{ // YES.
						GameManager.AgeGateManager.ConfirmIapGate();
					}
				});
		}
	}

	public override void LeaveState (SceneContextId nextContext)
	{
		base.LeaveState (nextContext);
		if (_storeType == StoreType.InAppShop) {
			GameManager.DetachListener<InAppShopUpdatedEvent> (HandleInAppUpdated);
		}
	}

	private bool HandleInAppUpdated (InAppShopUpdatedEvent evt)
	{
		List<IPurchasableItem> items = new List<IPurchasableItem> ((from InAppPurchaseInstance n in GameManager.Player.IAPManager().GetItems (true) select (IPurchasableItem)n));
		// Passes null as the return context, so the refreshed storefront does not receive the
		// return context given at construction.
		sceneMgr.StorefrontFrame.Activate (_storeType, items, _selectedItemId, null);
		return false;
	}

	public override bool HandleBackButton ()
	{
		SceneContext nextContext = null;

		// Bounty and shields stores go back to PVPMainState; every other type goes to world
		// select, focused on a location or on none if no location is found.
		switch (_storeType) {
			case StoreType.BountyShop:
			case StoreType.ShieldsShop:
				{
					nextContext = new PVPMainState ();
				}
				break;

			default:
				{
					MissionLocationInstance focusLocation = null;

					//If we just left a battle, the return location comes from the current mission, if it exists.
					//Otherwise it comes from the mission selecteditor focus world.
					if (_previousContext == SceneContextId.BattleScene) {

						MissionOperationInstance mission = GameManager.Player.MissionManager().CurrentMission;

						// A battle with no current mission leaves the focus null, without falling
						// back to the world bank.
						if (mission != null) {
							focusLocation = mission.ParentChapter.ParentLocation;
						}

					} else if (MissionSceneManager.Instance != null && MissionSceneManager.Instance.worldBank != null) {
						focusLocation = MissionSceneManager.Instance.worldBank.mFocusWorld;
					}
					nextContext = new MissionWorldSelectContext (focusLocation);
				}
				break;
		}
		GameManager.EventManager.QueueEvent (new ChangeUIStateEvent (nextContext));
		return true;
	}

	public override void HandleHintButton ()
	{
		HintTutorialDialog hintPanel = GameManager.DialogManager.ForceDialog<HintTutorialDialog> ();
		hintPanel.SetupDialog (_hintTitleKey, _hintTextKey, _storeType.ToString ());
	}

	public override string BreadcrumbParam ()
	{
		return _storeType.ToString ();
	}
}
