// Stand-in for the UI kit's UIWidget: a rectangle with colour, size, depth, pivot and anchors. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    /// <summary>
    /// One edge's anchor: a point relative to the target's rect (0..1) plus an offset in pixels.
    /// </summary>
    public class AnchorPoint
    {
        public float relative;
        public float absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = absolute;
        }
    }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public Pivot pivot = Pivot.Center;

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// The panel the widget belongs to: the nearest one on or above its object.
    /// </summary>
    public UIPanel panel
    {
        get { return NGUITools.FindInParents<UIPanel>(gameObject); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>
    /// Offset of the pivot inside the rect: x 0 left .. 1 right, y 0 bottom .. 1 top.
    /// </summary>
    private Vector2 pivotOffset
    {
        get
        {
            int p = (int)pivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    /// <summary>
    /// The rect's corners in the widget's own space: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * width;
            float y0 = -po.y * height;
            float x1 = x0 + width;
            float y1 = y0 + height;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    public Bounds CalculateBounds()
    {
        Vector3[] corners = localCorners;
        return new Bounds((corners[0] + corners[2]) * 0.5f, corners[2] - corners[0]);
    }

    /// <summary>
    /// Nothing is laid out here, so the anchors are kept but the widget follows no target.
    /// </summary>
    public void SetAnchor(GameObject go)
    {
    }

    /// <summary>
    /// Nothing is drawn, so there is no geometry to rebuild.
    /// </summary>
    public void MarkAsChanged()
    {
    }
}
