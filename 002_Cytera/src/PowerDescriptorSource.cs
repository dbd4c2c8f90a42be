/*
 * Fills a power panel. The title and description come from the localized text for the power's
 * keys, and the icon texture is loaded by its readyIcon name. SetTint colors both labels with the
 * tint and the icon background with a copy at half brightness.
 */
using UnityEngine;
using Cytera.Core;

public class PowerDescriptorSource : MonoBehaviour
{
    public UILabel PowerTitle;
    public UILabel PowerDescription;

    public UITexture PowerIcon;
    public UISprite IconBackground;

    #region Public Methods

    public void SetTint(Color tint)
    {
        PowerTitle.color = tint;
        PowerDescription.color = tint;

        // darken for background
        tint.r *= .5f;
        tint.g *= .5f;
        tint.b *= .5f;

        IconBackground.color = tint;
    }

    public void SetPower(PowerPrototype power)
    {
        // Without a PowerIcon no field is updated, not even the labels.
        if (power != null && PowerIcon != null)
        {
            PowerTitle.text = GameManager.TextManager.GetText(power.powerName);
            PowerDescription.text = GameManager.TextManager.GetText(power.powerDescription);
            if (!string.IsNullOrEmpty(power.readyIcon))
            {
                NGUITextureUtils.ReplaceTexture(PowerIcon, new TextureResourceId(power.readyIcon, "PowerIcons", TextureResourceId.Size.Normal, -1))
                    .WithErrorHandler(
                        (id, errorMSG, timedOut, ex) =>
                            {
                                // On a load error, a fallback texture from Resources replaces the
                                // icon if the icon still exists, and the error message is logged.
                                if (PowerIcon != null)
                                {
                                    PowerIcon.mainTexture = Resources.Load<Texture>("UI/PowerNotFound");
                                }
                                GameLog.LogAlways("[PowerDescriptorSource] Could not load power image: " + errorMSG);
                            });
            }
        }
    }

    #endregion
}
