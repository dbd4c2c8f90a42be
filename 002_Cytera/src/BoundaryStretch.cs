/*
 * Resizes and moves a UI widget once so that it spans a box collider's width minus left and right
 * padding. Update does nothing until both references are set. It recomputes only when padding,
 * pivot, or the boundary's size or center differ from the cached values. After one pass it
 * destroys the component, so later changes to the boundary have no effect.
 */
using UnityEngine;



public class BoundaryStretch : MonoBehaviour 
{
	public BoxCollider  Boundary;
	public UIWidget StretchObject;
	
	private int mRealLeftPadding;
	private int mRealRightPadding;
	
	public int LeftPadding;
	public int RightPadding;
	
	private UIWidget.Pivot mRealPivot;
	private Vector3 mBoundarySize;
	private Vector3 mBoundaryCenter;
	




	private UIRoot mRoot;
	
	void Update () 
	{
		if (Boundary == null || StretchObject == null)
			return;
		// All cached values start at their defaults, so the first Update with both references set
		// normally passes this check.
		if ((LeftPadding == mRealLeftPadding) &&
		(RightPadding == mRealRightPadding) &&
		(mRealPivot == StretchObject.pivot) && 
		(Boundary.size == mBoundarySize) &&
		(Boundary.center == mBoundaryCenter)
		)
			return;

		mBoundarySize = Boundary.size;
		mBoundaryCenter = Boundary.center;
		mRealPivot = StretchObject.pivot;
		mRealLeftPadding = LeftPadding;
		mRealRightPadding = RightPadding;
		
		if (mRoot == null)
		{
			mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		}

		Vector3 padding = Vector3.zero;
		if (mRoot != null)
		{
			Vector3 adjustedCenter = Boundary.center;
			// Pivots other than Left, Center and Right leave the center unadjusted. For example,
			// with Center, a left padding of 10 and a right padding of 6, x shifts by (10 - 6) *
			// 0.5 = 2.
			switch (StretchObject.pivot)
			{
				case UIWidget.Pivot.Left:
				adjustedCenter.x += mRealLeftPadding;
				break;
				case UIWidget.Pivot.Center:
				adjustedCenter.x += (mRealLeftPadding - mRealRightPadding) * 0.5f;
				break;
				case UIWidget.Pivot.Right:
				adjustedCenter.x += -mRealRightPadding;
				break;
			}
			// Converts the shifted center into a world offset using the root's manual height. For
			// example, a center x of 2 with a manualHeight of 640 gives 4 / 640 = 0.00625. With no
			// UIRoot the offset stays zero.
			padding = (adjustedCenter * 2.0f) / (float)mRoot.manualHeight;

		}
		Vector2 boundarySize = new Vector2(Boundary.size.x, Boundary.size.y);
		Vector3 boundaryPos = new Vector3(padding.x + Boundary.transform.position.x, padding.y + Boundary.transform.position.y, 0.0f);

		
		
		// For example, a boundary 200 wide with paddings 10 and 6 and a local scale x of 1 gives a
		// width of 184. Only the x position is moved below.
		StretchObject.width = (int)(((boundarySize.x - mRealLeftPadding - mRealRightPadding) / StretchObject.transform.localScale.x));
		
		Vector3 pos = StretchObject.transform.position;
		pos.x = boundaryPos.x;
		
		StretchObject.transform.position = pos;
			
		Destroy(this);

	}
}
