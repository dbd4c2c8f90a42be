/*
 * Shows a fixed error that no in-app shop is available. The single button closes it with
 * CloseDialog(false).
 */
using UnityEngine;

public class NoInAppShopDialog : ConstructedSingleButtonDialog
{
    private string _errorText;

    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    private void Start()
    {
        // The text is read in Start and only shown if the prefab was loaded.
        _errorText = GameManager.TextManager.GetText("NO_IN_APP_SHOP", true);

        DialogComp.TitleWidget.SetTitleByKey("SYSTEM_ERROR_TITLE");
        DialogComp.SingleButtonWidget.SetHandler(ClickButton);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_ERROR_BUTTON");

        ShowErrorText();
    }

    private void ShowErrorText()
    {
        if (_prefab != null)
        {
            DialogComp.SetBodyText(_errorText);
        }
    }

    private void ClickButton()
    {
        CloseDialog(false);
    }
}
