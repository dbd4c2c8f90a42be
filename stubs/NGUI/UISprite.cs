// Stand-in for the UI kit's UISprite: a widget showing one sprite of an atlas, optionally filled. Nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    public UIAtlas atlas;
    public string spriteName;
    public Type type = Type.Simple;
    public FillDirection fillDirection = FillDirection.Radial360;
    public float fillAmount = 1f;

    /// <summary>
    /// The atlas entry for spriteName. The atlases' art is not here, so a sprite the atlas does not
    /// list comes back as a blank entry the size of this widget.
    /// </summary>
    public UISpriteData GetAtlasSprite()
    {
        UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (data == null)
        {
            data = new UISpriteData();
            data.name = spriteName;
            data.width = width;
            data.height = height;
        }
        return data;
    }
}
