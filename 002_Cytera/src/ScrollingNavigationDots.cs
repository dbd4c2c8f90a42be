/*
 * Draws one navigation dot per slot in a UITable and moves a separate highlight dot onto the
 * current slot. A change in slot count rebuilds all dots. A change in index moves the highlight
 * and passes the index to an optional focus handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollingNavigationDots : ScrollingNavigationBase
{
	public UISprite dotTemplate;
	public UITable slots;
	public Transform FocusHandler;
	public UISprite activeDot;

	public float ScrollingDotDelta = 30f;

	public Dictionary<int, Color> hues = new Dictionary<int, Color>();

	public override void OnSlotCountChange()
	{
		slots.gameObject.transform.DestroyAllChildren(true);
		// With fewer than two slots, the highlight is hidden and the cleared table stays empty.
		if( _SlotCount < 2 )
		{
			activeDot.gameObject.SetActive(false);
			return;
		}
		
		activeDot.gameObject.SetActive(true);
		for( int i = 0; i < _SlotCount; i++ )
		{
			GameObject dot = NGUITools.AddChild( slots.gameObject, dotTemplate.gameObject );
			// SetActiveDot finds dots by these zero-padded names, such as slot_0007, so the two
			// formats must match.
			dot.name = string.Format("slot_{0:D4}",i);
			if(hues.ContainsKey(i)){
				dot.GetComponent<UISprite>().color = hues[i];
			}
		}
		slots.Reposition();
		// The table shifts left by ScrollingDotDelta per slot; for example, 3 slots at 30 shift it
		// 90 units.
		slots.transform.localPosition = Vector3.left * ScrollingDotDelta * _SlotCount;
		SetActiveDot(_SlotIndex);
	}

	private void SetActiveDot( int index )
	{
		if( index >= _SlotCount || index < 0 )
		{
			return;
		}
		
		if ( slots != null )
		{
			Transform newActiveDot = slots.transform.FindChild( string.Format("slot_{0:D4}",index) );
			if ( newActiveDot != null && activeDot != null )
			{
				UISprite sprite = newActiveDot.GetComponent<UISprite>();
				if( sprite != null ){
					// The highlight takes the dot's colour, so per-slot hues carry over to it.
					activeDot.color = sprite.color;
				}
				activeDot.transform.position = newActiveDot.transform.position;
			}
		}
	}
	
	public override void OnSlotIndexChange()
	{
		SetActiveDot(_SlotIndex);
		
		if( FocusHandler != null )
		{
			// The focus handler's components receive the index and then a label refresh through
			// Unity messages.
			FocusHandler.SendMessage("SetFocus", _SlotIndex);
			FocusHandler.SendMessage("SetFocusLabel");
		}	
	}

}
