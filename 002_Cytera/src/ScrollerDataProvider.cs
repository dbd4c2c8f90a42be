using System;
using UnityEngine;

/// <summary>
/// Supplies a scroller's items by index; FireDataChanged tells the scroller to show them again.
/// </summary>
public abstract class ScrollerDataProvider : MonoBehaviour
{
    public event OnCompleteDelegate DataChanged;

    public abstract int Count { get; }

    /// <summary>
    /// The item at index as type t, or null when there is none.
    /// </summary>
    public abstract object GetItem(int index, Type t);

    /// <summary>
    /// The index the item is shown at, or -1.
    /// </summary>
    public abstract int IndexOf(object obj);

    protected void FireDataChanged()
    {
        if (DataChanged != null)
        {
            DataChanged();
        }
    }
}
