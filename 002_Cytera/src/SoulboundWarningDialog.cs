/*
 * Warns about the card named in cardName, using a fixed title, button and image. cardName must be
 * set before Start, which puts it into the text token.
 */
using Cytera.Core;

public class SoulboundWarningDialog : ConstructedSingleButtonDialogWithImage
{
    public string cardName;

    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    void Start()
    {
        DialogComp.SingleButtonWidget.SetHandler(ClickButton);
        DialogComp.SingleButtonWidget.SetText(ButtonType.Unlock, GameManager.TextManager.GetText("MISDLG_INVALID_SQUAD_BUTTON_NO"));
        DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetText("SOULBOUND_WARN_TITLE"));
        NGUITextureUtils.ReplaceTexture(DialogComp.Image, new TextureResourceId("motdImageC3PO", "MissionImages"));

        // The token is set before GetText so the card name is substituted into the warning text.
        GameManager.TextManager.SetTokenValue("CardName", cardName);
        var description = GameManager.TextManager.GetText("SOULBOUND_WARN_TEXT");

        // The body text is set only when the prefab was loaded.
        if (_prefab != null)
        {
            DialogComp.SetBodyText(description);
        }
    }


    void ClickButton()
    {
        CloseDialog(false);
    }
}
