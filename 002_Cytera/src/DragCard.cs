using UnityEngine;

/// <summary>
/// Makes a card draggable through the UI's drag messages: the card is lifted above the screen, a
/// faded copy stands in its slot, and on release the frame's DragArbiter settles the drop.
/// </summary>
public class DragCard : MonoBehaviour
{
    private DragArbiter _arbiter;

    /// <summary>
    /// The card's parent when the drag started.
    /// </summary>
    public GameObject Parent { get; private set; }

    private void OnDragStart()
    {
        _arbiter = NGUITools.FindInParents<DragArbiter>(gameObject);
        if (_arbiter == null)
        {
            return;
        }
        Parent = transform.parent.gameObject;
        DragCardParentFrame.DragCard(gameObject);
        if (UIDragDropRoot.root != null)
        {
            transform.parent = UIDragDropRoot.root;
        }
        _arbiter.OnLogicDragStart(this);
    }

    private void OnDrag(Vector2 delta)
    {
        if (_arbiter != null)
        {
            transform.localPosition += new Vector3(delta.x, delta.y, 0f);
        }
    }

    private void OnDragEnd()
    {
        if (_arbiter != null)
        {
            DragArbiter arbiter = _arbiter;
            _arbiter = null;
            arbiter.OnLogicDragEnd(this);
        }
    }

    public void ReturnToParent()
    {
        transform.parent = Parent.transform;
    }
}
