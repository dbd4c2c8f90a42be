/*
 * Displays two parts side by side in one scroller cell, sized from a BoxCollider. Each slot is
 * hidden when it has no part.
 */
using UnityEngine;

public class TwoPartsViewTemplate : ScrollerViewTemplate {
	
	public PartsController partsControllerA;
	public PartsController partsControllerB;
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
			// Unboxes the struct; GetItem always returns a TwoParts, never null.
			TwoPartsDataProvider.TwoParts item = (TwoPartsDataProvider.TwoParts)dataProvider.GetItem(index, typeof(TwoPartsDataProvider.TwoParts));
			partsControllerA.model = item.a;
			partsControllerB.model = item.b;
			partsControllerA.gameObject.SetActive(item.a != null);
			partsControllerB.gameObject.SetActive(item.b != null);
			return;
		}
		// Without a provider, both slots are cleared and hidden.
		partsControllerA.model = null;
		partsControllerB.model = null;
		partsControllerA.gameObject.SetActive(false);
		partsControllerB.gameObject.SetActive(false);
	}
}
