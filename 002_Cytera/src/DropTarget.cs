using UnityEngine;

/// <summary>
/// A place a dragged card can be dropped on. While a card is dragged over it, it tells the card's
/// arbiter that it is the target the card would land on.
/// </summary>
public class DropTarget : MonoBehaviour
{
    private void OnDragOver(GameObject dragged)
    {
        DragArbiter arbiter = NGUITools.FindInParents<DragArbiter>(gameObject);
        if (arbiter != null && dragged != gameObject)
        {
            arbiter.OnLogicDragOver(this);
        }
    }

    private void OnDragOut(GameObject dragged)
    {
        DragArbiter arbiter = NGUITools.FindInParents<DragArbiter>(gameObject);
        if (arbiter != null)
        {
            arbiter.OnLogicDragOut(this);
        }
    }
}
