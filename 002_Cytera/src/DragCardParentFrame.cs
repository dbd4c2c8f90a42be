/*
 * Base class for frames that host draggable cards. It holds the drag arbiter and the abstract Swap
 * that a frame runs when a drop ends, and gives static helpers to re-home a card and find which
 * drag source owns it.
 */
using UnityEngine;

public abstract class DragCardParentFrame : InitDependentMonoBehavior
{
	public DragArbiter dragArbiter;

	public abstract void Swap(GameObject draggedCard, DropTarget dropTarget);

	public static void DragCard(GameObject card)
	{
		FixedCardContainer fixedCardContainer = NGUITools.FindInParents<FixedCardContainer>(card.GetComponent<DragCard>().Parent);
		if (fixedCardContainer != null)
		{
			fixedCardContainer.ManageInstance(card, -1, true);
		}
	}

	/// <summary>
	/// A card being dragged may sit outside its source hierarchy. In that case the search is
	/// repeated from the original parent held by its DragCard.
	/// </summary>
	public static DragDropSource GetDragSource(GameObject source)
	{
		DragDropSource dragDropSource = NGUITools.FindInParents<DragDropSource>(source);
		if (dragDropSource == null)
		{
			DragCard component = source.GetComponent<DragCard>();
			dragDropSource = ((!(component != null)) ? null : NGUITools.FindInParents<DragDropSource>(component.Parent));
		}
		return dragDropSource;
	}
}
