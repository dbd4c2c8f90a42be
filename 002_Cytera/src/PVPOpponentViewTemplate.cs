/*
 * Shows either an opponent card or a placeholder in a scroller cell, sized from a BoxCollider.
 */
using UnityEngine;

public class PVPOpponentViewTemplate : ScrollerViewTemplate {

	public PVPOpponentCardFrame pvpCard;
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
		if (dataProvider != null) {
			// GetItem returns null for the padded slots past the history length. Casting null is
			// allowed, so those slots fall through and show the placeholder.
			PVPHistoryOpponent pvpOpponent = (PVPHistoryOpponent)dataProvider.GetItem(index, typeof (PVPHistoryOpponent));
			if (pvpOpponent != null) {
				pvpCard.Activate(pvpOpponent);
				pvpCard.gameObject.SetActive(true);
				placeholder.SetActive(false);
				return;
			}
		}
		pvpCard.gameObject.SetActive(false);
		placeholder.SetActive(true);
	}
}
