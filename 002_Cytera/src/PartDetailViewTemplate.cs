/*
 * Renders one part detail card per scroller cell, sized from a BoxCollider.
 */
using UnityEngine;

public class PartDetailViewTemplate : ScrollerViewTemplate {
	
	public PartsDetailController partsDetailController;
	public BoxCollider bounds;
	
	/// <summary>
	/// Hides the modal background and destroys the cell's UIPanel and Rigidbody, leaving only
	/// content inside the scroller.
	/// </summary>
	public override void InitScrollView() {
		partsDetailController.modalBackground.gameObject.SetActive(false);
		Destroy(GetComponent<UIPanel>());
		Destroy(GetComponent<Rigidbody>());
	}
	
	public override float GetWidth(EfficientScroller.Orientation orientation) {
		return bounds.size.x;
	}

	public override float GetHeight(EfficientScroller.Orientation orientation) {
		return bounds.size.y;
	}

	public override void SetData(ScrollerDataProvider dataProvider, int index, EfficientScroller.Orientation orientation) {
		base.SetData(dataProvider, index, orientation);
		// A null provider or an out-of-range index gives a null model, and the controller is then
		// hidden.
		PartsSet nullItem = dataProvider != null ? dataProvider.GetItem(index, typeof(PartsSet)) as PartsSet : null;
		partsDetailController.model = nullItem;
		partsDetailController.gameObject.SetActive(nullItem != null);
	}
}
