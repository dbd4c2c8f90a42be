/*
 * Tracks which slots of a horizontally scrolling NGUI grid are in view and reports changes to
 * subclasses. Each frame, Update derives the leftmost visible slot from the panel's content offset
 * and the rightmost from the view width, then recounts the grid's children. OnSlotIndexChange or
 * OnSlotCountChange is called only when a value actually changed. The grid is the scrolling
 * panel's first child and is looked up lazily when still unset.
 */
using UnityEngine;

public abstract class ScrollingNavigationBase : MonoBehaviour
{
	public int _SlotCount { get; private set; }
	public int _SlotIndex { get; protected set; }
	public int _RightSlotIndex { get; private set; }

	public Transform _ScrollingPanel;
	public bool _ActiveCentered;
	public bool _SlotCountActiveChildren;

	private UIPanel _Panel;
	protected UIGrid _Grid;
	private bool _RightSlotIndexSet;

	// === MonoBehaviour
	private void Start()
	{
		SetGrid();
	}
	private void SetGrid()
	{
		_Grid = _ScrollingPanel.GetChild(0).GetComponent<UIGrid>();

		_Panel = _ScrollingPanel.GetComponent<UIPanel>();
	}

	private void SetActiveIndex( int newIndex )
	{
		// _RightSlotIndex is computed on the first call and recomputed only when the left index
		// changes, so resizing the view alone does not update it.
		if ( newIndex != _SlotIndex || !_RightSlotIndexSet )
		{
			_RightSlotIndexSet = true;
			_SlotIndex = newIndex;
			if ( _ActiveCentered )
			{
				// Centered mode counts only half of the cells beyond the first. For example, a
				// view 450 wide with 100-wide cells floors to 4, so the right index is left+3, or
				// left+1 when centered.
				_RightSlotIndex = _SlotIndex + Mathf.Max( 0, (Mathf.FloorToInt( _Panel.GetViewSize().x / _Grid.cellWidth) -1) / 2 );
			}
			else
			{
				_RightSlotIndex = _SlotIndex + Mathf.Max( 0, Mathf.FloorToInt( _Panel.GetViewSize().x / _Grid.cellWidth) -1 );
			}

			OnSlotIndexChange();
		}
	}

	private void Update()
	{
		if ( _Grid == null )
		{
			SetGrid();
		}

		if ( _ScrollingPanel != null )
		{
			// The scrolled distance is rounded to the nearest cell: x = -240 with 100-wide cells
			// gives floor(2.4 + 0.5) = 2.
			SetActiveIndex( Mathf.FloorToInt(-_ScrollingPanel.localPosition.x / _Grid.cellWidth + 0.5f) );
			SetSlotCount();
		}
	}

	public void SetSlotCount()
	{
		// UIGrid might not have been set.
		if ( _Grid == null )
		{
			SetGrid();
		}

		// Counts either every grid child or, when _SlotCountActiveChildren is set, only the
		// children that are active themselves.
		int aSlotCount = (_SlotCountActiveChildren) ? 0 : _Grid.transform.childCount;
		if ( _SlotCountActiveChildren )
		{
			for ( int i=0, iCount=_Grid.transform.childCount; i<iCount; i++ )
			{
				if ( _Grid.transform.GetChild(i).gameObject.activeSelf )
				{
					aSlotCount += 1;
				}
			}
		}
		if ( aSlotCount != _SlotCount )
		{
			_SlotCount = aSlotCount;
			OnSlotCountChange();
		}
	}

	abstract public void OnSlotIndexChange();
	abstract public void OnSlotCountChange();
}
