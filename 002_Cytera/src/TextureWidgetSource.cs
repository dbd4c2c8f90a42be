/*
 * Holds the widget's UITexture. It accepts a texture name, which must be non-empty, and
 * dimensions, which must both be positive.
 */
using UnityEngine;

using Cytera.Core;

public class TextureWidgetSource : MonoBehaviour
{
    public UITexture WidgetTexture;
    //-------------------
    public void SetTextureByName(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
        }
    }

    public void SetDimensions(int height, int width)
    {
        if(height > 0 && width > 0)
        {
        }
    }
}
