/*
 * Runs deferred setup on grid children near the visible range. Whenever the slot index or count
 * changes, it calls ScrollingSetup through each child's IScrollingSetup component.
 */
using UnityEngine;

public class ScrollingDelayedSetup : ScrollingNavigationBase
{
	public int NumberOfShownElements = 1;

	private void OnEnable()
	{
		_SlotIndex = 0;
	}

	// === ScrollingNavigationBase.
	public override void OnSlotCountChange()
	{
		CheckLateSetup( _SlotIndex - NumberOfShownElements, _RightSlotIndex + NumberOfShownElements );
	}
	public override void OnSlotIndexChange()
	{
		CheckLateSetup( _SlotIndex - NumberOfShownElements, _RightSlotIndex + NumberOfShownElements );
	}
	// --- Helpers
	private void CheckLateSetup( int from, int to )
	{
		// The widened range is clamped to existing children. For example, index 3, right index 5,
		// one extra element and 6 slots give children 2 to 5, which are set up again on every
		// change.
		from = Mathf.Max( 0, from );
		to = Mathf.Min( _SlotCount -1, to );
		for ( int i=from; i<=to; i++ )
		{
			((IScrollingSetup)_Grid.transform.GetChild(i).GetComponent(typeof(IScrollingSetup))).ScrollingSetup();
		}
	}

}
