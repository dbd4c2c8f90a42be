// Stand-in for the UI kit's UIPanel: groups widgets under one alpha, depth and clip region. Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;

    /// <summary>
    /// Clip region: x, y centre and z, w size. A zero size means the panel does not clip.
    /// </summary>
    public Vector4 baseClipRegion;

    [SerializeField]
    private float _alpha = 1f;

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// The clip region's size, or the virtual screen's when the panel does not clip.
    /// </summary>
    public Vector2 GetViewSize()
    {
        if (baseClipRegion.z > 0f && baseClipRegion.w > 0f)
        {
            return new Vector2(baseClipRegion.z, baseClipRegion.w);
        }
        float adjustment = UIRoot.GetPixelSizeAdjustment(gameObject);
        return new Vector2(Screen.width * adjustment, Screen.height * adjustment);
    }

    /// <summary>
    /// Nothing is drawn, so there is no draw call to rebuild.
    /// </summary>
    public void Refresh()
    {
    }

    /// <summary>
    /// Nothing is drawn, so there is no draw call to mark for rebuilding.
    /// </summary>
    public void SetDirty()
    {
    }
}
