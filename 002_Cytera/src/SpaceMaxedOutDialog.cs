/*
 * Tells the player that card or part space is at its cap. Start only wires the button and the
 * image, so all text comes from SetType, which writes straight to the widgets and therefore needs
 * the component that Awake loads. The button closes without OnComplete, and the back button closes
 * with it.
 */
using Cytera.Core;
public class SpaceMaxedOutDialog : ConstructedSingleButtonDialogWithImage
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
        NGUITextureUtils.ReplaceTexture(DialogComp.Image, new TextureResourceId("motdImageC3PO", "MissionImages"));
    }

    /// <summary>
    /// Any type other than Cards shows the part texts.
    /// </summary>
    public void SetType(SpaceType type)
    {
        if (type == SpaceType.Cards)
        {
            DialogComp.SetBodyTextByKey("MAX_CARD_CAP_BLOCKED_TEXT");
            DialogComp.TitleWidget.SetTitleByKey("MAX_CARD_CAP_BLOCKED_TITLE");
            DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "MAX_CARD_CAP_BLOCKED_BUTTON");
        }
        else
        {
            DialogComp.SetBodyTextByKey("MAX_PART_CAP_BLOCKED_TEXT");
            DialogComp.TitleWidget.SetTitleByKey("MAX_PART_CAP_BLOCKED_TITLE");
            DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "MAX_PART_CAP_BLOCKED_BUTTON");
        }
    }

    void ClickButton()
    {
        CloseDialog(false);
    }
}
