using UnityEngine;

/// <summary>
/// One view of an EfficientScroller, showing the provider's item at Index.
/// </summary>
public abstract class ScrollerViewTemplate : MonoBehaviour
{
    public int Index { get; private set; }

    /// <summary>
    /// Called once when the scroller creates the view.
    /// </summary>
    public virtual void InitScrollView()
    {
    }

    public abstract float GetWidth(EfficientScroller.Orientation orientation);

    public abstract float GetHeight(EfficientScroller.Orientation orientation);

    public virtual void SetData(ScrollerDataProvider dataProvider, int index, EfficientScroller.Orientation orientation)
    {
        Index = index;
    }
}
