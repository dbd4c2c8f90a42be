/*
 * Shows a reserve card or an empty placeholder in a scroller cell, sized from a BoxCollider.
 */
using UnityEngine;

public class ReserveCardViewTemplate : ScrollerViewTemplate {

	public PortraitCardController crewCard;
	public GameObject placeholder;
	public BoxCollider bounds;

	public override float GetWidth(EfficientScroller.Orientation orientation) {
		return bounds.size.x;
	}

	public override float GetHeight(EfficientScroller.Orientation orientation) {
		return bounds.size.y;
	}

	public override void SetData(ScrollerDataProvider dataProvider, int index, EfficientScroller.Orientation orientation) {
		base.SetData(dataProvider, index, orientation);
		BaseCardInstance reserve = dataProvider != null ? dataProvider.GetItem(index, typeof(BaseCardInstance)) as BaseCardInstance : null;
		crewCard.model = reserve;
		// Exactly one of the card and the placeholder is active, chosen by whether the model is
		// null.
		crewCard.gameObject.SetActive(crewCard.model != null);
		placeholder.SetActive(crewCard.model == null);
	}
}
