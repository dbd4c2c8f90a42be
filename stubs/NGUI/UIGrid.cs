// Stand-in for the UI kit's UIGrid: lays its active children out in a row of cells, in child order.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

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
    /// Places the active children one cell apart from the grid's origin, left to right; inactive
    /// children keep their place and take no cell.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        int x = 0;
        foreach (Transform child in NGUITools.ActiveChildren(transform))
        {
            child.localPosition = new Vector3(cellWidth * x, 0f, child.localPosition.z);
            ++x;
        }
    }
}
