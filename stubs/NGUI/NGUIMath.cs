// Stand-in for the UI kit's NGUIMath: the geometry helper the game calls.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// The bounds of all enabled widgets on and under the transform, in its own space; empty bounds
    /// at its origin when there are none.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget widget in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!widget.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in widget.localCorners)
            {
                Vector3 v = trans.InverseTransformPoint(widget.transform.TransformPoint(corner));
                if (!any)
                {
                    min = v;
                    max = v;
                    any = true;
                }
                else
                {
                    min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                    max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
                }
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
