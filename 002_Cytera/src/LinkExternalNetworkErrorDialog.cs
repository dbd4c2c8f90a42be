using UnityEngine;

/// <summary>
/// Shows a link error with two buttons. Left closes the dialog. Right closes it and then runs
/// OnConfirm, which carries the support button.
/// </summary>
public class LinkExternalNetworkErrorDialog : ConstructedTwoButtonDialog
{
    public OnCompleteDelegate OnConfirm;

    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    private void Start()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleLeftButton);
        DialogComp.RightButtonWidget.SetHandler(HandleRightButton);
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "LINK_EXTERNAL_BUTTON_OK");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "CUSTOMER_SUPPORT_BUTTON");
        DialogComp.TitleWidget.SetTitleByKey("GAME_CONNECTIONS");

        string body = GameManager.TextManager.GetText("LINK_EXTERNAL_ERROR", true);

        DialogComp.SetBodyText(body);
    }

    public override void ClearState()
    {
        // Drops OnConfirm so a reused instance cannot fire a callback left over from an earlier
        // caller.
        base.ClearState();
        OnConfirm = null;
    }
    
    private void HandleLeftButton()
    {
        CloseDialog(true);
    }
    
    /// <summary>
    /// Closes before calling OnConfirm, so the callback runs with this dialog already closing.
    /// </summary>
    private void HandleRightButton()
    {
        CloseDialog(true);
        if (OnConfirm != null)
        {
            OnConfirm();
        }
    }
}
