// Stand-in for the UI kit's UIRoot: the top of a UI tree, scaled so that manualHeight virtual pixels fill the screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 640;

    /// <summary>
    /// Virtual pixels per screen pixel.
    /// </summary>
    public float pixelSizeAdjustment
    {
        get { return (float)manualHeight / Screen.height; }
    }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    void Start()
    {
        float size = 2f / manualHeight;
        transform.localScale = new Vector3(size, size, size);
    }
}
