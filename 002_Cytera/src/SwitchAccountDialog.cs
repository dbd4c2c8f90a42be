using UnityEngine;

/// <summary>
/// Asks whether to switch accounts. Right confirms and left declines. Each closes the dialog and
/// then runs its optional callback. The caller sets the body through SetBodyText.
/// </summary>
public class SwitchAccountDialog : ConstructedTwoButtonDialog
{
   public OnCompleteDelegate OnConfirmSwitch;
   public OnCompleteDelegate OnDeclineSwitch;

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
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "LINK_EXTERNAL_BUTTON_NO");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "BATTLE_SHIELDS_ACTIVE_BUTTON_YES");
        DialogComp.TitleWidget.SetTitleByKey("BATTLE_SHIELDS_ACTIVE_TITLE");

    }

    public override void ClearState()
    {
        // Both callbacks are dropped so a reused instance cannot fire ones set by an earlier
        // caller.
        base.ClearState();
        OnConfirmSwitch = null;
        OnDeclineSwitch = null;
    }

    public void SetBodyText(string text)
    {
        DialogComp.SetBodyText(text);
    }

    private void HandleLeftButton()
    {
        // Closes before calling OnDeclineSwitch, as the confirm path does.
        CloseDialog(true);
        if (OnDeclineSwitch != null)
        {
            OnDeclineSwitch();
        }

    }
    private void HandleRightButton()
    {
        CloseDialog(true);
        if (OnConfirmSwitch != null)
        {
            OnConfirmSwitch();
        }
    }

    public override bool HandleBackButton(BackButtonEvent evt)
    {
        if (BackButtonClosesDialog) // if false we really shouldn't be able to close this.
        {
            // Back counts as declining, so OnDeclineSwitch runs.
            HandleLeftButton();
            return true;
        }
        return false;
    }

}
