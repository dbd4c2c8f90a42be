/*
 * Owns the confirm and purchase-complete frames and the crate object passed between them. Each
 * frame property creates its frame from the prefab, as a child of this object, on first access and
 * returns the same instance afterwards. The crate set through ActiveCrateObject is moved into the
 * confirm frame and later into the complete frame. Each move gives it the target's layer, a reset
 * local transform and a rotation specific to that frame, and PurchaseCompleteFrame.Activate reads
 * the same property.
 */
using Cytera.Core;
using UnityEngine;

public class StoreCrateHandler : MonoBehaviour 
{
    public PurchaseItemConfirmFrame purchaseItemConfirmPrefab;
    public PurchaseCompleteFrame purchaseCompletePrefab;

    private PurchaseItemConfirmFrame _purchaseItemConfirmFrame;
    private PurchaseCompleteFrame _purchaseCompleteFrame;

    private GameObject _activeCrateObject;

    public PurchaseItemConfirmFrame PurchaseItemConfirmFrame
    {
        get
        {
            if(_purchaseItemConfirmFrame == null)
            {
                GameObject purchaseItem = NGUITools.AddChild(this.gameObject, purchaseItemConfirmPrefab.gameObject);
                _purchaseItemConfirmFrame = purchaseItem.GetComponent<PurchaseItemConfirmFrame>();
            }
            return _purchaseItemConfirmFrame;
        }
    }

    public PurchaseCompleteFrame PurchaseCompleteFrame
    {
        get
        {
            if(_purchaseCompleteFrame == null)
            {
                GameObject purchaseComplete = NGUITools.AddChild(this.gameObject, purchaseCompletePrefab.gameObject);
                _purchaseCompleteFrame = purchaseComplete.GetComponent<PurchaseCompleteFrame>();
            }
            return _purchaseCompleteFrame;
        }
    }

    public GameObject ActiveCrateObject
    {
        get { return _activeCrateObject; }
        set { _activeCrateObject = value; }
    }

    /// <summary>
    /// Reading PurchaseCompleteFrame here creates that frame if it does not exist yet; with no
    /// active crate, nothing moves.
    /// </summary>
    public void SwapFromConfirmToDisplayFrame()
    {
        if(_activeCrateObject != null) 
        {
            ChangeCrateParent(_activeCrateObject, PurchaseCompleteFrame._crateContainer);
            StoreHelper.ResetRotation(_activeCrateObject, new Vector3(270, 0));
        }
    }

    /// <summary>
    /// Reading PurchaseItemConfirmFrame creates the confirm frame on first use; the rotation
    /// differs from the one used for the display frame.
    /// </summary>
    public void SwapFromPurchaseToConfirm()
    {
        if(_activeCrateObject != null) 
        {
            ChangeCrateParent(_activeCrateObject, PurchaseItemConfirmFrame._crateContainer);
            StoreHelper.ResetRotation(_activeCrateObject, new Vector3(270, 180));
        }
    }

    /// <summary>
    /// The identity rotation set here is replaced afterwards by each caller's ResetRotation.
    /// </summary>
    private void ChangeCrateParent(GameObject objectToTransfer, GameObject targetFrame)
    {
        StoreHelper.SetLayer(objectToTransfer.transform, targetFrame.gameObject.layer);
        objectToTransfer.transform.parent = targetFrame.transform;
        objectToTransfer.transform.localPosition = Vector3.zero;
        objectToTransfer.transform.localRotation = Quaternion.identity;
        objectToTransfer.transform.localScale = Vector3.one;
    }
}
