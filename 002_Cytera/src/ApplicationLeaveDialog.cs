/*
 * Asks whether to leave the app, with No on the left and Yes on the right. Each button runs its
 * optional callback and then closes the dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationLeaveDialog : ConstructedTwoButtonDialog
{
    public OnCompleteDelegate OnClickYes;
    public OnCompleteDelegate OnClickNo;

    private void Start()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleNo);
        DialogComp.RightButtonWidget.SetHandler(HandleYes);
        DialogComp.TitleWidget.SetTitleByKey("SYSTEM_LEAVE_APP_TITLE");
        DialogComp.SetBodyTextByKey("SYSTEM_LEAVE_APP_BODY");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_LEAVE_APP_BUTTON_YES");
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_LEAVE_APP_BUTTON_NO");
    }

    private void HandleYes()
    {
        if (OnClickYes != null)
        {
            OnClickYes();
        }
        CloseDialog(true);
    }
    private void HandleNo()
    {
        if (OnClickNo != null)
        {
            OnClickNo();
        }
        CloseDialog(true);
    }

    public override bool HandleBackButton(BackButtonEvent evt)
    {
        // Back is treated as No, running OnClickNo; returning true marks the event as handled.
        HandleNo();
        return true;
    }
}
