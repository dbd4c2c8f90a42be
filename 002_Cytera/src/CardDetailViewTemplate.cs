/*
 * Renders one full detail card per scroller cell, sizing the cell from a BoxCollider and binding
 * the card at the given index.
 */
using UnityEngine;

public class CardDetailViewTemplate : ScrollerViewTemplate {

	public DetailCardController detailCardController;
	public BoxCollider bounds;

	/// <summary>
	/// Hides the controller's modal background and destroys the cell's own UIPanel and Rigidbody,
	/// leaving the cell as plain content inside the scroller.
	/// </summary>
	public override void InitScrollView() {
		detailCardController.modalBackground.gameObject.SetActive(false);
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
		// A null provider, an out-of-range index or a non-card item all yield null, which hides
		// the controller. SetCrewStatusText still runs with that null model.
		PlayerCardInstance nullItem = dataProvider != null ? dataProvider.GetItem(index, typeof(PlayerCardInstance)) as PlayerCardInstance : null;
		detailCardController.gameObject.SetActive(nullItem != null);
		detailCardController.model = nullItem;
		detailCardController.SetCrewStatusText();
	}
}
