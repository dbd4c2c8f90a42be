/*
 * Shows left and right scroll arrows beside a scrolling panel and, in full-screen mode, edge
 * shadows. Start creates the sprites from templates, parents them next to the panel and anchors
 * them. In full-screen mode they anchor to the UIRoot edges; otherwise they anchor to the panel's
 * own edges. After setup, the base class's slot-index and slot-count hooks switch each arrow on or
 * off, and SetEnabled can hide both. Full-screen positioning needs _Root to be found before
 * CreateInstances and SetPositions run, so the order of steps in Start matters.
 */
using UnityEngine;

public class ScrollingArrows : ScrollingNavigationBase
{
	public UISprite _LeftArrowTemplate;
	public UISprite _LeftShadowTemplate;
	public bool _FullScreen;

	private UIRoot _Root;
	private UISprite _LeftArrow;
	private UISprite _RightArrow;
	private UISprite _LeftShadow;
	private UISprite _RightShadow;

	private bool _Enabled = true;

	// === MonoBehaviour
	void Start()
	{
		if ( _FullScreen )
		{
			_Root = NGUITools.FindInParents<UIRoot>(gameObject);
		}
		CreateInstances();
		SetPositions();
		SetShadowPositions();
	}

	private void CreateInstances()
	{
		// Both arrows are made from the left-arrow template, and SetPositions later mirrors the
		// right one with a negative x scale. The null checks stop a second call from creating
		// duplicates.
		if ( _LeftArrow == null )
		{
			_LeftArrow = ((GameObject)Instantiate(_LeftArrowTemplate.gameObject)).GetComponent<UISprite>();
		}
		if ( _RightArrow == null )
		{
			_RightArrow = ((GameObject)Instantiate(_LeftArrowTemplate.gameObject)).GetComponent<UISprite>();
		}
		// Shadows exist only in full-screen mode and only when a shadow template is assigned. If
		// either shadow is missing, SetShadowPositions returns without doing anything.
		if ( _FullScreen && _LeftShadow == null && _LeftShadowTemplate != null )
		{
			_LeftShadow = ((GameObject)Instantiate(_LeftShadowTemplate.gameObject)).GetComponent<UISprite>();
		}
		if ( _FullScreen && _RightShadow == null && _LeftShadowTemplate != null )
		{
			_RightShadow = ((GameObject)Instantiate(_LeftShadowTemplate.gameObject)).GetComponent<UISprite>();
		}

		if ( _FullScreen )
		{
			_LeftArrow.gameObject.layer = LayerMask.NameToLayer("UI Overlay");
			_RightArrow.gameObject.layer = LayerMask.NameToLayer("UI Overlay");
		}
		else
		{
			_LeftArrow.gameObject.layer = LayerMask.NameToLayer("UI");
			_RightArrow.gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	private void SetShadowPositions()
	{
		if ( !_FullScreen || _LeftShadow == null || _RightShadow == null )
		{
			return;
		}

		_LeftShadow.transform.parent = _ScrollingPanel.transform.parent;
		// Mirroring on x lets one shadow sprite face inward on both sides. The anchors make it a
		// 150-unit-wide strip centred on the root's left edge (-75 to +75), covering the root's
		// full height.
		_LeftShadow.transform.localScale = new Vector3( -1f, 1f, 1f );
		_LeftShadow.transform.localPosition = Vector3.zero;

		_LeftShadow.SetAnchor( _Root.gameObject );
		_LeftShadow.leftAnchor.Set( 0f, -75f );
		_LeftShadow.rightAnchor.Set( 0f, 75f );
		_LeftShadow.topAnchor.Set( 1f, 0f );
		_LeftShadow.bottomAnchor.Set( 0f, 0f );
		_LeftShadow.depth = 100;

		_RightShadow.transform.parent = _ScrollingPanel.transform.parent;
		_RightShadow.transform.localScale = Vector3.one;
		_RightShadow.transform.localPosition = Vector3.zero;

		_RightShadow.SetAnchor( _Root.gameObject );
		// This is the same strip on the root's right edge, but not mirrored.
		_RightShadow.leftAnchor.Set( 1f, -75f );
		_RightShadow.rightAnchor.Set( 1f, 75f );
		_RightShadow.topAnchor.Set( 1f, 0f );
		_RightShadow.bottomAnchor.Set( 0f, 0f );
		_RightShadow.depth = 100;
	}

	public void SetEnabled( bool state )
	{
		_Enabled = state;
		// Arrow visibility is re-checked at once rather than at the next index change.
		OnSlotIndexChange();
	}

	// === ScrollingNavigationBase
	public override void OnSlotIndexChange()
	{
		if ( _LeftArrow == null || _RightArrow == null )
		{
			return;
		}
	
		// The left arrow shows unless the first slot is in view. The right arrow shows until the
		// last slot is the rightmost visible one: with 5 slots, _RightSlotIndex 4 hides it. The
		// null guard covers calls that arrive before Start has created the arrows.
		_LeftArrow.gameObject.SetActive( _SlotIndex > 0 && _Enabled );
		_RightArrow.gameObject.SetActive( _RightSlotIndex < _SlotCount -1 && _Enabled );
	}
	public override void OnSlotCountChange()
	{
		OnSlotIndexChange();
	}

	private void SetPositions()
	{
		// Anchor offsets use the atlas sprite's full size even though the arrows are scaled to
		// half. For example, a sprite 60 wide and 80 tall in panel mode spans -30..+30 around the
		// panel's left edge and -40..+40 around its vertical middle.
		float arrowWidth = _LeftArrow.GetAtlasSprite().width;
		float arrowHeight = _LeftArrow.GetAtlasSprite().height;

		_LeftArrow.transform.parent = _ScrollingPanel.transform.parent;
		_LeftArrow.transform.localScale = Vector3.one * 0.5f;
		_LeftArrow.transform.localPosition = Vector3.zero;

		if ( _FullScreen )
		{
			_LeftArrow.SetAnchor( _Root.gameObject );
			_LeftArrow.leftAnchor.Set( 0f, 0f );
			_LeftArrow.rightAnchor.Set( 0f, arrowWidth );
		}
		else
		{
			_LeftArrow.SetAnchor( _ScrollingPanel.gameObject );
			_LeftArrow.leftAnchor.Set( 0f, -arrowWidth * 0.5f );
			_LeftArrow.rightAnchor.Set( 0f, arrowWidth * 0.5f );
		}
		_LeftArrow.topAnchor.Set( 0.5f, arrowHeight * 0.5f );
		_LeftArrow.bottomAnchor.Set( 0.5f, -arrowHeight * 0.5f );
		_LeftArrow.depth = 100;

		_RightArrow.transform.parent = _ScrollingPanel.transform.parent;
		// A negative x scale mirrors the left-arrow sprite into a right arrow.
		_RightArrow.transform.localScale = new Vector3( -0.5f, 0.5f, 0.5f );
		_RightArrow.transform.localPosition = Vector3.zero;

		if ( _FullScreen )
		{
			_RightArrow.SetAnchor( _Root.gameObject );
			// In full-screen mode the arrow sits just inside the root's right edge, spanning
			// arrowWidth to the left of it.
			_RightArrow.leftAnchor.Set( 1f, -arrowWidth );
			_RightArrow.rightAnchor.Set( 1f, 0f );
		}
		else
		{
			_RightArrow.SetAnchor( _ScrollingPanel.gameObject );
			_RightArrow.leftAnchor.Set( 1f, -arrowWidth * 0.5f );
			_RightArrow.rightAnchor.Set( 1f, arrowWidth * 0.5f );
		}
		_RightArrow.topAnchor.Set( 0.5f, arrowHeight * 0.5f );
		_RightArrow.bottomAnchor.Set( 0.5f, -arrowHeight * 0.5f );
		_RightArrow.depth = 100;
	}
}
