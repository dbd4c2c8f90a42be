/*
 * Shows a one-button warning with a title, an image and a body, all set in Start from text keys.
 * The button closes the dialog.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class OvertapDialog : ConstructedSingleButtonDialogWithImage
{
    public override bool BackButtonClosesDialog
    {
        get { return true; }
    }

    private void Start()
    {
        DialogComp.SingleButtonWidget.SetHandler(ClickButton);
        DialogComp.SingleButtonWidget.SetText(ButtonType.Unlock, GameManager.TextManager.GetText("ONBOARDING_VADER_BUTTON"));
        DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetText("ONBOARDING_VADER_TITLE"));
        NGUITextureUtils.ReplaceTexture(DialogComp.Image, new Cytera.Core.TextureResourceId("motdImageDarthVader", "MissionImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
        var warning = GameManager.TextManager.GetText("ONBOARDING_VADER_WARNING");
        // The body text is applied only when a prefab was loaded; the button, title and image are
        // set in either case.
        if (_prefab != null)
        {
            DialogComp.SetBodyText(warning);
        }
    }

    private void ClickButton()
    {
        CloseDialog(false);
    }
}
