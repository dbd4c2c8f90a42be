/*
 * Applies icon settings to the sprites and to the IconWidgetController assigned in the Inspector.
 * SetIcon and ShowWebIcon write straight to their sprites. SetHandler and SetAudioClipMap go
 * through GetController and are skipped when no controller is assigned.
 */
using UnityEngine;

public class IconWidgetSource : MonoBehaviour
{
    // Public variables

    public UISprite iconSprite;
    public UISprite iconWebSprite;
    public IconWidgetController iconController;
    //-------------------
    public void SetIcon(UIAtlas atlasName, string iconName)
    {
        iconSprite.atlas = atlasName;
        iconSprite.spriteName = iconName;
    }

    //----------

    public void SetHandler(GenericClickHandler callback)
    {
        IconWidgetController controller = GetController();
        if (controller != null)
        {
            // The callback replaces any earlier ClickHandler instead of being added to it.
            controller.ButtonHandler.ClickHandler = callback;
        }
    }

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        IconWidgetController controller = GetController();
        if (controller != null)
        {
            controller.SetAudioClipMap(clipMap);
        }
    }

    public void ShowWebIcon(bool visible)
    {
        // Turns the whole web-icon GameObject on or off, not just the sprite.
        iconWebSprite.gameObject.SetActive(visible);
    }

    private IconWidgetController GetController()
    {
        return iconController;
    }
}
