using UnityEngine;

/// <summary>
/// Sits on a DragCardParentFrame and settles its drags: it keeps the card being dragged and the drop
/// target under it, and on release hands both to the frame's Swap.
/// </summary>
public class DragArbiter : MonoBehaviour
{
    private DragCard _draggedCard;
    private DropTarget _target;

    public void OnLogicDragStart(DragCard card)
    {
        _draggedCard = card;
        _target = null;
    }

    public void OnLogicDragOver(DropTarget target)
    {
        if (_draggedCard != null)
        {
            _target = target;
        }
    }

    public void OnLogicDragOut(DropTarget target)
    {
        if (_target == target)
        {
            _target = null;
        }
    }

    /// <summary>
    /// The card goes back under its own parent before the frame rebuilds the slots; with no target
    /// under it the frame gets null.
    /// </summary>
    public void OnLogicDragEnd(DragCard card)
    {
        if (card != _draggedCard)
        {
            return;
        }
        DropTarget target = _target;
        OnLogicDragEndMulticast();

        card.ReturnToParent();
        GetComponent<DragCardParentFrame>().Swap(card.gameObject, target);
    }

    /// <summary>
    /// Ends any drag in progress without a drop.
    /// </summary>
    public void OnLogicDragEndMulticast()
    {
        _draggedCard = null;
        _target = null;
    }
}
