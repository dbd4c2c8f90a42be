/*
 * Coordinates the store scene: it publishes itself as a static instance in DoAwake, creates the
 * storefront from a prefab on first use, and tracks which frame GameObject is showing so that each
 * swap hides the previous frame before activating the new one. The purchase frames and the active
 * crate object belong to the crate handler; SetActiveCrate replaces the crate and
 * DestroyActiveCrate removes it. Objects registered through AddPrefab are destroyed on the next
 * SwapFrames.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreSceneManager : ISceneManager
{
	public StorefrontFrame storefrontPrefab;
	public StoreCrateHandler _StoreCrateHandler;
	private static StoreSceneManager _instance;
	private GameObject _detailFrame;
	private GameObject _showingFrame;
	private GameObject _removingFrame;
	private StorefrontFrame _storeFrontFrame;
	public static StoreSceneManager Instance {
		get {	
			return _instance;
		}
	}
	
	public StorefrontFrame StorefrontFrame {
		get {
			// The first access instantiates the prefab as a child of this object; later calls
			// reuse the cached component.
			if (_storeFrontFrame == null) {
				GameObject frontObject = NGUITools.AddChild(gameObject, storefrontPrefab.gameObject);
				_storeFrontFrame = frontObject.GetComponent<StorefrontFrame>();
			}
			return _storeFrontFrame;
		}
	}
	
	public PurchaseItemConfirmFrame PurchaseItemConfirmFrame
	{
		get {
			return _StoreCrateHandler.PurchaseItemConfirmFrame;
		}
	}
	
	public PurchaseCompleteFrame PurchaseCompleteFrame
	{
		get {
			return _StoreCrateHandler.PurchaseCompleteFrame;
		}
	}
	
	protected override void DoAwake() {
		_instance = this;
	}
	
	void OnDestroy() {
		// Clearing only drops the references; the listed objects are not destroyed here.
		_itemPrefabs.Clear();
	}
	
	private List<GameObject> _itemPrefabs = new List<GameObject>();
	public void AddPrefab(GameObject prefab) {
		_itemPrefabs.Add(prefab);
	}
	
	protected void ClearPrefabs() {
		foreach (GameObject go in _itemPrefabs) {
			Destroy(go);	
		}
		_itemPrefabs.Clear();
	}
	
	public void AddItemDetail(GameObject detailGo) {
		// Only one detail object is kept, so any earlier one is destroyed before the new one is
		// stored.
		if (_detailFrame != null)
		{
			Destroy(_detailFrame);
			_detailFrame = null;
		}
		_detailFrame = detailGo;
	}
	
	public void SetActiveCrate( GameObject crateObject )
	{
		DestroyActiveCrate();
		_StoreCrateHandler.ActiveCrateObject = crateObject;
	}
	
	public void DestroyActiveCrate()
	{
		if ( _StoreCrateHandler != null )
		{
			Destroy( _StoreCrateHandler.ActiveCrateObject );
			_StoreCrateHandler.ActiveCrateObject = null;
		}
	}
	
	public void SwapFromPurchaseToConfirm() {
		if (_StoreCrateHandler != null)
		{
			_StoreCrateHandler.SwapFromPurchaseToConfirm();
		}
		// Hides the prior frame unless it already is the confirm frame, so a repeated call doesn't
		// switch it off.
		if ( _showingFrame != null && _showingFrame != PurchaseItemConfirmFrame.gameObject) 
		{
			_showingFrame.SetActive(false);
		}
		_showingFrame = PurchaseItemConfirmFrame.gameObject;
		_showingFrame.SetActive(true);
	}
	
	
	public void SwapFromConfirmToDisplayFrame() {
		PurchaseCompleteFrame.gameObject.SetActive(true);
		// The handler swap, the crate animations and hiding the description run only when arriving
		// from another frame, so a second call doesn't restart the animations.
		if ( _showingFrame != null && _showingFrame != PurchaseCompleteFrame.gameObject) 
		{
			_showingFrame.SetActive(false);
			if ( _StoreCrateHandler != null )
			{
				_StoreCrateHandler.SwapFromConfirmToDisplayFrame();
			}
			PurchaseCompleteFrame.StartCrateAnimations();
			PurchaseItemConfirmFrame.SetDescriptionVisibility( false );
		}
		_showingFrame = PurchaseCompleteFrame.gameObject;
		_showingFrame.SetActive(true);
	}
	
	public void SwapFrames(GameObject newFrame) {
		ClearPrefabs();
		if (_showingFrame != null && _showingFrame != newFrame) {
			_removingFrame = _showingFrame;
			_removingFrame.SetActive(false);
		}
		_showingFrame = newFrame;
		_showingFrame.SetActive(true);
	}
}
