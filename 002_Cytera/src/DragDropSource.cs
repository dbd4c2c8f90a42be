using UnityEngine;

/// <summary>
/// Marks an area cards are dragged from, such as the squad slots or the reserves; a frame tells
/// where a drag started and ended by the source above the card and above the drop target.
/// </summary>
public class DragDropSource : MonoBehaviour
{
}
