/*
 * Fills one store listing and starts the purchase flow from it. Activate sets the title and
 * description and shows either a locked view or an unlocked view. The locked view has lock text
 * and the locked frame color; the unlocked view has the cost and buy handlers. It also places the
 * item's crate object under crateContainer and activates the optional special and sale frames.
 * HandleBuyClick passes the item and its crate instance on to the confirm state.
 */
using Cytera.Core;
using UnityEngine;

public class PurchaseItemFrame : MonoBehaviour
{
    public CostWidgetAdapter CostWidget;
    public ButtonWidgetAdapter buttonWidget;
    public BackgroundWidgetAdapter backgroundWidget;
    public UIPanel framePanel;

    public TitleWidgetAdapter titleWidget;
    public UILabel itemDesc;
    public UILabel lockText;

    public GenericButtonHandler frameBuyHandler;

    public GameObject unlockedContainer;
    public GameObject lockedContainer;

    public UISprite lockedBackground;

    public Color lockedColor;

    public Transform crateContainer;
    private GameObject _crateObjectInstance;

    public SpecialPurchaseFrame specialFrame;
    public SalePurchaseFrame saleFrame;
    
    private StoreType _storeType;
    private IPurchasableItem _storeItem;

	public void Activate(StoreType storeType, IPurchasableItem storeItem)
	{
        _storeType = storeType;
		_storeItem = storeItem;
		titleWidget.SetTitle(storeItem.GetTitle());
        itemDesc.text = storeItem.GetDescription();
        bool locked = storeItem.IsLocked();

        // Locked items get no buy handlers, so neither the button nor the frame can start a
        // purchase.
        if(locked) 
        {
            lockedContainer.SetActive(true);
            unlockedContainer.SetActive(false);
            lockText.text = storeItem.LockText();

            backgroundWidget.SetFrameColor(lockedColor);
            titleWidget.SetFrameColor(lockedColor);
            // SendMessage reaches every component on this GameObject that has a SetFrameColor
            // method, as SalePurchaseFrame and SpecialPurchaseFrame do; DontRequireReceiver avoids
            // an error when none has one.
            gameObject.SendMessage("SetFrameColor", lockedColor, SendMessageOptions.DontRequireReceiver);
        }
        else 
        {
            lockedContainer.SetActive(false);
            unlockedContainer.SetActive(true);

            CostWidget.SetCost(storeItem, false);
            buttonWidget.SetHandler(HandleBuyClick);
            frameBuyHandler.ClickHandler = HandleBuyClick;
        }

        _crateObjectInstance = StoreHelper.GetCrateObject(storeItem);
        if (_crateObjectInstance != null)
        {
            // The crate takes the container's layer before it is reparented, so it sits on the
            // same layer as its container.
            StoreHelper.SetLayer(_crateObjectInstance.transform, crateContainer.gameObject.layer);
            _crateObjectInstance.transform.parent = crateContainer;
            _crateObjectInstance.transform.localPosition = Vector3.zero;
            _crateObjectInstance.transform.localScale = Vector3.one;
            StoreHelper.ResetRotation(_crateObjectInstance, new Vector3(270, 90));
        }

        if(specialFrame != null) 
        {
            specialFrame.Activate(storeItem);
        }

        if(saleFrame != null)
        {
            saleFrame.Activate(storeItem);
        }
	}

    /// <summary>
    /// Instantiates the link's crate prefab under the link with autoplay off and the animation
    /// stopped. It then replaces each card container reference with the matching one found in the
    /// new instance.
    /// </summary>
    private static void InitializeCardLink(CrateCardLink link)
    {
        GameObject CrateObject = (GameObject)GameObject.Instantiate(link._CrateObject);
        CrateObject.transform.parent = link.transform;
        CrateObject.animation.playAutomatically = false;
        CrateObject.animation.Stop();

        //Find child components
        link._LeftCardContainer = StoreHelper.FindCardLink(CrateObject, link._LeftCardContainer);
        link._MiddleCardContainer = StoreHelper.FindCardLink(CrateObject, link._MiddleCardContainer);
        link._RightCardContainer = StoreHelper.FindCardLink(CrateObject, link._RightCardContainer);
    }

    private void OnDestroy()
    {
        _storeItem = null;
    }

    public void HandleBuyClick()
    {
        // This one prototype id goes to the storefront's Tapjoy handler instead of the confirm
        // state.
        if(_storeItem.GetPrototypeId() == "tapJoy_free")
        {
            StoreSceneManager.Instance.StorefrontFrame.HandleTapjoyClick();
        }
        else
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(
                new StoreConfirmState(_storeType, _storeItem, _crateObjectInstance), false));
        }
    }
}
