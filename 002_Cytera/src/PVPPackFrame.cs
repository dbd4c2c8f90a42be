/*
 * Draws one PVP pack as a row of bounty icons and enables its purchase button only when the
 * player's PVP currency covers the pack's cost. Activate clears the grid and adds one icon per
 * cost step above lastCost, lit for each step the player can already afford. A click then
 * re-checks the currency before queuing the crate confirm state.
 */
using UnityEngine;
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDE;

public class PVPPackFrame : MonoBehaviour 
{
	public UIGrid PackGrid;
	public UILabel PackNameLabel;
	public GameObject PackButton;
	public GenericButtonHandler PackButtonHandler;
    private static UnityEngine.Color inactiveColor = new Color(0.7f, 0.7f, 0.7f);


    //Pack Props
    private StoreItemInstance _storeItem;
    /// <summary>
    /// Static, so each prefab is shared by all pack frames and loaded from Resources on first use.
    /// </summary>
    static GameObject activeImage;
    static GameObject inactiveImage;

    //Pack Method
    public void Activate(StoreItemInstance item, int lastCost)
    {
        TransformExtension.DestroyAllChildren(PackGrid.transform, true);
        PackNameLabel.text = item.Title;
        _storeItem = item;
        int bounty = GameManager.Player.CurrencyManager().PvpMoney;
        // Example: with lastCost 3, Cost 6 and bounty 4, icons are added for 4, 5 and 6, one
        // active and two inactive. If Cost is not above lastCost, no icons are added.
        for (int i = lastCost + 1; i <= item.Cost; i++)
        {
            GameObject nguiChild;
            if (bounty >= i)
                nguiChild = GetActiveImage();
            else
                nguiChild = GetInactiveImage();
            NGUITools.AddChild(PackGrid.gameObject, nguiChild);
        }
        PackGrid.Reposition();
        if (bounty >= item.Cost)
        {
            PackButtonHandler.ClickHandler = OnPurchaseButton;
        }
        else
        {
            PackButton.SetActive(false);
            PackNameLabel.color = inactiveColor;
        }
    }
    private void OnPurchaseButton()
    {
        if (GameManager.Player.CurrencyManager().CheckCurrency(_storeItem, false))
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPCrateConfirmState(_storeItem)));
        }

    }

    //Methods to grab UI Prefabs
    GameObject GetActiveImage()
    {
        if (activeImage == null)
        {
            activeImage = (GameObject)Resources.Load("PVP/BountyImageActive");
        }
        return activeImage;
    }

    GameObject GetInactiveImage()
    {
        if(inactiveImage == null)
        {
            inactiveImage = (GameObject)Resources.Load("PVP/BountyImageInactive");
        }
        return inactiveImage;
    }
}
