/*
 * Builds the store's scrolling grid of item frames for one store type. Activate clears the grid
 * and may add a Tapjoy free-gems entry, shown either as a tabbed button or as a leading grid frame
 * depending on a data property. It then instantiates one frame per item from a prefab named by
 * that item and highlights starter and Tapjoy packs. Button and cost origins are written onto the
 * loaded prefab before it is instantiated. GetContextAfterPurchase picks the scene to return to
 * and consumes any context passed to Activate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StorefrontFrame : MonoBehaviour {
	public UIGrid ItemGrid;
	public UIScrollView ScrollView;
	public Transform ButtonLeftGreenOrigin;
	public Transform ButtonCenterGreenOrigin;
	public Transform ButtonRightGreenOrigin;
	public Transform RegularCostPrefab;
	public Transform IAPCostPrefab;
	public GameObject HighlightFrameOrigin;
	public Color HighlightFrameStarterColor;
	public Color HighlightFrameTapJoyColor;
	public Transform ButtonLeftOrigin;
	public Transform ButtonCenterOrigin;
	public Transform ButtonRightOrigin;
	public BackgroundWidgetAdapter _BackgroundWidgetAdapter;
	public GameObject CurrencyContainer;
	public UILabel CurrencyAmount;
	public UILabel CurrencyLabel;
	public UISprite CurrencyImage;
	public TabbedButtonWidgetAdapter TapjoyButtonWidget;
	public GameObject TapjoyButtonContainer;

	public List<IPurchasableItem> StoreItems;
	public List<PurchaseItemFrame> StoreFrames = new List<PurchaseItemFrame>();
	private StoreType _storeType;
	private SceneContext _returnContext;
	/// <summary>
	/// With fewer frames than this, scrolling and its arrows are disabled.
	/// </summary>
	public int SCROLL_ITEM_COUNT=5;
	public string DEFAULT_MISSING_PREFAB = "Store/PurchaseItemFrame2Blue";
	public string TapjoyPrefabName = "Store/PurchaseItemTapjoyFrame";
	private bool _allowTapjoy = true;
	public void Activate(StoreType storeType, List<IPurchasableItem> items, string selectedItemId, SceneContext returnContext = null) {
		_storeType = storeType;
		StoreItems = items;
		_returnContext = returnContext;
		ScrollView.ResetPosition();
		
		StoreFrames.Clear();
		ItemGrid.transform.DestroyAllChildren();
		
		// Tapjoy needs all three: a card or in-app shop, the TAPJOY config flag (default false)
		// and StoreHelper's permission. _storeType must be set before this line because
		// StoreAllowsTapjoy reads it.
		_allowTapjoy = StoreAllowsTapjoy() && Cytera.Core.Configure.GetBool("TAPJOY", false) && StoreHelper.AllowTapjoy();
		// Counts the non-item frames placed first in the grid; item indices are shifted by it.
		int offset = 0;

		if(_allowTapjoy)
		{
			// A value of 1 uses the separate tabbed button; any other value puts a Tapjoy frame at
			// grid position 0.
			int tapjoyVersion = GameManager.DataManager.GetPropAsInt("EnabledTapjoyTabbedButton", true);
			if(tapjoyVersion == 1)
			{
				TapjoyButtonContainer.SetActive(true);
				TapjoyButtonWidget.SetHandler(HandleTapjoyClick);
			}
			else
			{
				TapjoyButtonContainer.SetActive(false);
				GameObject go = (GameObject)Resources.Load(TapjoyPrefabName);
				GameObject frameObject = NGUITools.AddChild(ItemGrid.gameObject, go);

				CreateHighlight(frameObject, PackHighlightType.TapJoy);
				
				// The two-digit prefix carries the grid position; with a Tapjoy frame present,
				// item 0 gets 01_.
				frameObject.name = string.Format("{0:D2}_{1}", offset, frameObject.name);
				frameObject.transform.localScale = Vector3.one;
				
				TapjoyItemFrame Frame = frameObject.GetComponentInChildren<TapjoyItemFrame>();
				Frame.Activate();
				
				offset++;
			}
			
		}
		else
		{
			TapjoyButtonContainer.SetActive(false);
		}
		
		for (int i=0; i<StoreItems.Count; i++)
		{
			int index = i + offset;
			IPurchasableItem item = StoreItems[i];
				
			// Only in-app purchase items can carry a highlight; all other items get None.
			PackHighlightType highlighted = item is InAppPurchaseInstance ? (item as InAppPurchaseInstance).GetHighlightType() : PackHighlightType.None;
			// The returned prefab is the loaded asset itself, already given its button and cost
			// origins before AddChild copies it.
			GameObject itemPrefab = GetItemPrefab(_storeType, item, index, StoreItems.Count + offset, highlighted);	
			GameObject frameObject = NGUITools.AddChild(ItemGrid.gameObject, itemPrefab);	
			CreateHighlight(frameObject, highlighted);
			
			frameObject.name = string.Format("{0:D2}_{1}", index, frameObject.name);
			frameObject.transform.localScale = Vector3.one;			
			PurchaseItemFrame Frame = frameObject.GetComponent<PurchaseItemFrame>();
			if (Frame != null)
			{
				Frame.buttonWidget._QuestId = string.Format("store_{0}", item.GetPrototypeId());
			}
			Frame.Activate(_storeType, item);

			StoreFrames.Add( Frame );
		}
		// Example: with SCROLL_ITEM_COUNT 5, four item frames disable scrolling and five enable
		// it; a Tapjoy grid frame is not counted.
		if (StoreFrames.Count < SCROLL_ITEM_COUNT)
		{
			ScrollView.enabled = false;
			ScrollView.gameObject.GetComponent<ScrollingArrows>().SetEnabled(false);		
		}
		else
		{
			ScrollView.enabled = true;
			ScrollView.gameObject.GetComponent<ScrollingArrows>().SetEnabled(true);		
		}

		// Only the bounty shop shows the player's PvP currency balance.
		if (storeType == StoreType.BountyShop) {
			CurrencyContainer.SetActive(true);
			CurrencyLabel.text = GameManager.TextManager.GetText("PVPMONEY_LABEL");
			CurrencyAmount.text = GameManager.Player.CurrencyManager().PvpMoney.ToString();
		} else {
			CurrencyContainer.SetActive(false);
		}
		
		ItemGrid.Reposition();
	}
	
	/// <summary>
	/// Order of choice: a stored return context, which is cleared so it is used only once; then a
	/// confirm state for the given item; then the PvP main state for the shields shop; otherwise
	/// the same store again.
	/// </summary>
	public SceneContext GetContextAfterPurchase(StoreType storeType, IPurchasableItem storeItem = null) {
		SceneContext returnState = null;
		if (_returnContext != null) {
			returnState = _returnContext;
			_returnContext = null;
		} else if (storeItem != null) {
			returnState = new StoreConfirmState(storeType, storeItem);
		} else if (storeType == StoreType.ShieldsShop) {
			returnState = new PVPMainState();
		} else {
			returnState = new StoreState(storeType);
		}
		return returnState;
	}
	
	/// <summary>
	/// Starter gets the starter colour, and every other type except None gets the Tapjoy colour.
	/// </summary>
	private void CreateHighlight(GameObject parentObject, PackHighlightType highlightType)
	{
		if (highlightType == PackHighlightType.None)
			return;
		
		GameObject highlightFrame = (GameObject)Instantiate(HighlightFrameOrigin);
		// Setting parent keeps the world transform, so local scale and position are then copied
		// from the template.
		highlightFrame.transform.parent = parentObject.transform;
		highlightFrame.transform.localScale = HighlightFrameOrigin.transform.localScale;
		highlightFrame.transform.localPosition = HighlightFrameOrigin.transform.localPosition;
		highlightFrame.name = HighlightFrameOrigin.name;
		
		highlightFrame.GetComponent<UIWidget>().color = highlightType == PackHighlightType.Starter ? HighlightFrameStarterColor : HighlightFrameTapJoyColor;
	}
	
	/// <summary>
	/// Index and count are not used here; every item gets centre-aligned buttons.
	/// </summary>
	private GameObject GetItemPrefab(StoreType storeType, IPurchasableItem item, int index, int count, PackHighlightType highlighted) {

		return GetStorePrefab(storeType, item, TextAlignment.Center, highlighted);
	}

	protected GameObject GetStorePrefab(StoreType storeType, IPurchasableItem item, TextAlignment buttonPosition, PackHighlightType highlighted) {
		string prefabName = item.GetStorePrefab();
		if (string.IsNullOrEmpty(prefabName)) {
			prefabName = DEFAULT_MISSING_PREFAB;
		}
		GameObject go = (GameObject)Resources.Load(prefabName);
		// Writes onto the loaded prefab asset, so every later instance of that prefab inherits
		// these origins.
		PurchaseItemFrame prefabComponent = go.GetComponent<PurchaseItemFrame>();
		
		SetAlignedOriginPrefab(prefabComponent, buttonPosition, storeType, highlighted);
		
		
		if (storeType == StoreType.InAppShop) {
			prefabComponent.CostWidget.OriginPrefab = IAPCostPrefab;
		} else {
			prefabComponent.CostWidget.OriginPrefab = RegularCostPrefab;
		}

		return go;
	}
	
	
	
	/// <summary>
	/// Only TapJoy highlights get green buttons; an alignment other than left, centre or right
	/// leaves the origin unchanged.
	/// </summary>
	private void SetAlignedOriginPrefab(PurchaseItemFrame frame, TextAlignment aligment, StoreType storeType, PackHighlightType highlighted)
	{
		if (frame == null)
			return;
		
		switch (aligment)
		{
			case TextAlignment.Left:
				frame.buttonWidget.OriginPrefab = highlighted == PackHighlightType.TapJoy ? ButtonLeftGreenOrigin : ButtonLeftOrigin;
			break;
			
			case TextAlignment.Center:
				frame.buttonWidget.OriginPrefab = highlighted == PackHighlightType.TapJoy ? ButtonCenterGreenOrigin : ButtonCenterOrigin;
			break;
			

			case TextAlignment.Right:
				frame.buttonWidget.OriginPrefab = highlighted == PackHighlightType.TapJoy ? ButtonRightGreenOrigin : ButtonRightOrigin;
			break;
		}
	}
	
	private bool StoreAllowsTapjoy()
	{
		// Tapjoy is offered only in the card shop and the in-app shop.
		return _storeType == StoreType.CardShop || _storeType == StoreType.InAppShop;
	}
	
	public void HandleTapjoyClick()
	{
		// Does nothing unless the last Activate enabled Tapjoy; the in-app shop logs a fixed name
		// and other shops log the enum name.
		if(_allowTapjoy)
		{
			string shopString = _storeType == StoreType.InAppShop ? "in_app_shop" : _storeType.ToString();
			GameAnalytics.LogTapJoyClicked(shopString);
			TapjoyPlugin.ShowOffers();
		}
	}
}
