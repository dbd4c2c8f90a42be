/*
 * Shows a device-limit error whose body joins two texts with a blank line between them. The single
 * button closes the dialog.
 */
using UnityEngine;

public class MultipleDeviceDialog : ConstructedSingleButtonDialog, IErrorDialog
{
    private void Start()
    {
        DialogComp.TitleWidget.SetTitleByKey("SYSTEM_ERROR_TITLE");

        string body = GameManager.TextManager.GetText("LINK_EXTERNAL_LIMITS", true);
        body += "\n\n";
        body += GameManager.TextManager.GetText("LINK_EXTERNAL_ADVICE", true);

        // Assigns the label text directly rather than through SetBodyText.
        DialogComp.BodyText.text = body;

        DialogComp.SingleButtonWidget.SetHandler(ClickButton);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "LINK_EXTERNAL_BUTTON_OK");
    }

    private void ClickButton()
    {
        CloseDialog(true);
    }

    public void SetError(string errorText, bool showDefault = true)
    {

    }
}
