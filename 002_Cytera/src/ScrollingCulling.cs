/*
 * Keeps only the grid children within NumberOfShownElements of the current slot window active, and
 * deactivates those that dropped out of the window since the last index change.
 */
using UnityEngine;

public class ScrollingCulling : ScrollingNavigationBase {
	public int NumberOfShownElements = 1;
	
	private int _LastIndex = -1;
	private int _LastRightIndex = -1;
	
	
	void OnEnable()
	{
		_SlotIndex = 0;
		_LastIndex = -1;
		
	}
	
	public override void OnSlotCountChange()
	{
	}
	
	public override void OnSlotIndexChange()
	{
		if(_LastIndex == -1)
		{
			SetVisibility(0, _SlotCount, false);
		}
		else
		{
			// Hides only what left the window: with N=1, moving from slots 2–4 to 3–5 hides child
			// 1 here, while the right-side range [7,6) is empty.
			this.SetVisibility(_LastIndex - NumberOfShownElements, _SlotIndex - NumberOfShownElements, false);
			this.SetVisibility(_RightSlotIndex + NumberOfShownElements + 1, _LastRightIndex + NumberOfShownElements + 1, false);
		}
		this.SetVisibility(_SlotIndex - NumberOfShownElements, _RightSlotIndex + NumberOfShownElements + 1, true);
		
		_LastIndex = _SlotIndex;
		_LastRightIndex = _RightSlotIndex;
	}
	
	private void SetVisibility(int from, int to, bool state)
	{
		from = Mathf.Max(0, from);
		to = Mathf.Min(_SlotCount, to);
		for(int c = from; c < to; ++c)
		{
			_Grid.transform.GetChild(c).gameObject.SetActive(state);
		}
	}

}
