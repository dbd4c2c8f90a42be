using Cytera.Core;
using UnityEngine;

/// <summary>
/// Loads textures into NGUI texture widgets through the resource service.
/// </summary>
public static class NGUITextureUtils
{
    /// <summary>
    /// Starts loading the texture and shows it in the widget once loaded. The returned swapper
    /// starts on its next frame, so callers may still add an error handler.
    /// </summary>
    public static TextureResourceSwapper ReplaceTexture(this UITexture texture, TextureResourceId id)
    {
        return texture.gameObject.AddComponent<TextureResourceSwapper>()
            .WithResourceId(id)
            .WithSuccessHandler(delegate(ResourceId rid, Texture2D loaded)
            {
                if (texture != null)
                {
                    texture.mainTexture = loaded;
                }
            });
    }

    /// <summary>
    /// Lets go of the textures shown under the object, hidden widgets included.
    /// </summary>
    public static void ClearTexturesFromGameObject(GameObject root)
    {
        foreach (UITexture texture in root.GetComponentsInChildren<UITexture>(true))
        {
            texture.mainTexture = null;
        }
    }
}
