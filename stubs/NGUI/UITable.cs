// Stand-in for the UI kit's UITable: lays its active children out side by side by their widgets' bounds, in child order.
using UnityEngine;

public class UITable : MonoBehaviour
{
    /// <summary>
    /// Set to lay the children out on the next update.
    /// </summary>
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    /// <summary>
    /// Places each active child so that its widgets' bounds follow the previous child's, left to
    /// right, top-aligned at the table's origin.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        float x = 0f;
        foreach (Transform child in NGUITools.ActiveChildren(transform))
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
            child.localPosition = new Vector3(x - b.min.x, -b.max.y, child.localPosition.z);
            x += b.size.x;
        }
    }
}
