/*
 * Shows a fixed title, body and button from text keys; the button closes the dialog.
 */
using UnityEngine;

public class LimitedLinkingDialog : ConstructedSingleButtonDialog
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
        DialogComp.TitleWidget.SetTitleByKey("SYSTEM_LIMIT_LINKING_TITLE");
        DialogComp.SetBodyTextByKey("SYSTEM_LIMIT_LINKING_BODY");
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_LIMIT_LINKING_BUTTON");
        DialogComp.SingleButtonWidget.SetHandler(HandleClose);
    }

    private void HandleClose()
    {
        CloseDialog(true);
    }
}
