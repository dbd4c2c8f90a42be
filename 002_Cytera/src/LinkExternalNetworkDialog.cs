/*
 * Shows a single-button notice about game connections. Start sets the title and button, and the
 * caller supplies the body through SetBodyText.
 */
using UnityEngine;

public class LinkExternalNetworkDialog : ConstructedSingleButtonDialog
{
    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    private void Start()
    {
        DialogComp.TitleWidget.SetTitleByKey("GAME_CONNECTIONS");
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "LINK_EXTERNAL_BUTTON_OK");
        DialogComp.SingleButtonWidget.SetHandler(ClickButton);
    }

    public void SetBodyText(string text)
    {
        DialogComp.SetBodyText(text);
    }
    
    private void ClickButton()
    {
        CloseDialog(true);
    }
}
