/*
 * Sets up the Tapjoy free-gems grid entry. It shows the unlocked state with a free price and sends
 * both the button click and the whole-frame click to the storefront's Tapjoy handler. It also
 * places a crate model under crateContainer when that resource loads.
 */
using UnityEngine;

public class TapjoyItemFrame : MonoBehaviour 
{
	public const string TAPJOY_PRODUCT_ID = "tapjoy.freeGems";
	public const string TAPJOY_IMAGE_ID = "3dShop_FreeGem";
	public const string TAPJOY_TITLE = "TAPJOY_TITLE";
	public const string TAPJOY_DESCRIPTION = "TAPJOY_DESCRIPTION";
	
	public CostWidgetAdapter CostWidget;
	public ButtonWidgetAdapter buttonWidget;
	public GenericButtonHandler frameBuyHandler;
	public GameObject unlockedContainer;
	public GameObject lockedContainer;
	
	public Transform crateContainer;
	
	private GameObject _crateObjectInstance;

	public void Activate()
	{
		lockedContainer.SetActive(false);
		unlockedContainer.SetActive(true);
			
		CostWidget.SetCost(CurrencyType.SoftMoney, GameManager.TextManager.GetText("SHOP_PRICE_FREE"));
		// Moves the cost display onto the object the button widget created, so that object has to
		// exist before Activate runs.
		CostWidget.transform.parent = buttonWidget.CreatedObject.transform;
		buttonWidget.SetHandler(HandleBuyClick);
		frameBuyHandler.ClickHandler = new GenericClickHandler(HandleBuyClick);
	
		GameObject crateObject = (GameObject)Resources.Load(TAPJOY_IMAGE_ID, typeof(GameObject));
	
		if(crateObject != null)
		{
			_crateObjectInstance = (GameObject)Instantiate(crateObject);
	
			// Stops autoplay so the crate stays still in the grid.
			if(_crateObjectInstance.animation != null)
			{
				_crateObjectInstance.animation.playAutomatically = false;
				_crateObjectInstance.animation.Stop();
			}
	
			// The layer is set to the container's before parenting; the model is then centred,
			// given unit scale and rotated 270 degrees about X and 90 about Y.
			StoreHelper.SetLayer(_crateObjectInstance.transform, crateContainer.gameObject.layer);
			_crateObjectInstance.transform.parent = crateContainer;
	
			_crateObjectInstance.transform.localPosition = Vector3.zero;
			_crateObjectInstance.transform.localScale = Vector3.one;
			_crateObjectInstance.transform.localRotation = Quaternion.Euler(new Vector3(270, 90));
		}
	}
	
	private void HandleBuyClick()
	{
		StoreSceneManager.Instance.StorefrontFrame.HandleTapjoyClick();
	}	
}
