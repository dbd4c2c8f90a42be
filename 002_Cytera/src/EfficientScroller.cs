using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a data provider's items in a scroll view: one view template per item, laid out in a row or
/// a column under this object and bound again whenever the provider's data changes.
/// </summary>
public class EfficientScroller : MonoBehaviour
{
    public enum Orientation
    {
        HORIZONTAL,
        VERTICAL
    }

    public Orientation orientation;
    public ScrollerDataProvider dataProvider;
    public ScrollerViewTemplate viewTemplatePrefab;
    public UIScrollView scrollView;
    public UIPanel panel;

    /// <summary>
    /// Optional; when set, CenterOn springs the view to the centre through it.
    /// </summary>
    public UICenterOnChild dragCenter;

    private readonly List<ScrollerViewTemplate> _views = new List<ScrollerViewTemplate>();

    /// <summary>
    /// Builds the views from scratch for the provider's current items.
    /// </summary>
    public void SetupScroller()
    {
        Clear();
        dataProvider.DataChanged += Refresh;
        Refresh();
    }

    /// <summary>
    /// Matches the number of views to the item count, then binds and lays them out in order.
    /// </summary>
    private void Refresh()
    {
        while (_views.Count < dataProvider.Count)
        {
            ScrollerViewTemplate view = NGUITools.AddChild(gameObject, viewTemplatePrefab.gameObject).GetComponent<ScrollerViewTemplate>();
            view.InitScrollView();
            _views.Add(view);
        }
        while (_views.Count > dataProvider.Count)
        {
            RemoveView(_views[_views.Count - 1]);
        }

        float offset = 0f;
        for (int i = 0; i < _views.Count; i++)
        {
            ScrollerViewTemplate view = _views[i];
            view.SetData(dataProvider, i, orientation);
            // The index prefix keeps name-sorted layouts in item order.
            view.name = string.Format("{0:D8}_{1}", i, viewTemplatePrefab.name);
            if (orientation == Orientation.HORIZONTAL)
            {
                view.transform.localPosition = new Vector3(offset, 0f, 0f);
                offset += view.GetWidth(orientation);
            }
            else
            {
                view.transform.localPosition = new Vector3(0f, -offset, 0f);
                offset += view.GetHeight(orientation);
            }
        }
    }

    public void CenterOn(object item)
    {
        CenterOn(dataProvider.IndexOf(item));
    }

    /// <summary>
    /// An index with no view leaves the scroll position as it is.
    /// </summary>
    public void CenterOn(int index)
    {
        if (index < 0 || index >= _views.Count)
        {
            return;
        }
        Transform target = _views[index].transform;
        if (dragCenter != null)
        {
            dragCenter.CenterOn(target);
        }
        else
        {
            scrollView.MoveAbsolute(target.position * -1f);
        }
    }

    /// <summary>
    /// Removes every view and stops following the provider's changes.
    /// </summary>
    public void Clear()
    {
        dataProvider.DataChanged -= Refresh;
        while (_views.Count > 0)
        {
            RemoveView(_views[_views.Count - 1]);
        }
    }

    private void RemoveView(ScrollerViewTemplate view)
    {
        _views.Remove(view);
        // Detached at once, since Destroy only takes effect at the end of the frame.
        view.transform.parent = null;
        Destroy(view.gameObject);
    }

    private void OnDestroy()
    {
        if (dataProvider != null)
        {
            dataProvider.DataChanged -= Refresh;
        }
    }
}
