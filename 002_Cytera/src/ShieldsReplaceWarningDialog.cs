/*
 * Asks the player to confirm replacing a shield and runs OnClickYes or OnClickNo, whichever
 * matches the tap and is set, before closing. Both callbacks are cleared after any tap and in
 * ClearState, so each fires at most once per assignment.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class ShieldsReplaceWarningDialog : ConstructedTwoButtonDialog
{
    public override bool BackButtonClosesDialog { get { return true; } }

    public OnCompleteDelegate OnClickYes = null;
    public OnCompleteDelegate OnClickNo = null;

    private void Start()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleLeftButton);
        DialogComp.RightButtonWidget.SetHandler(HandleRightButton);
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "SHIELD_REPLACE_WARNING_BUTTON_NO");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "SHIELD_REPLACE_WARNING_BUTTON_YES");
        DialogComp.TitleWidget.SetTitleByKey("SHIELD_REPLACE_WARNING_TITLE");
        DialogComp.SetBodyTextByKey("SHIELD_REPLACE_WARNING_BODY");
    }

    public override void ClearState()
    {
        base.ClearState();
        ClearHandlers();
    }

    private void ClearHandlers()
    {
        OnClickYes = null;
        OnClickNo = null;
    }

    private void HandleLeftButton()
    {
        if (OnClickNo != null)
        {
            OnClickNo();
        }
        // Clears both callbacks, not just the one used, so a later reuse cannot fire a leftover
        // handler.
        ClearHandlers();
        CloseDialog(true);
    }

    private void HandleRightButton()
    {
        if (OnClickYes != null)
        {
            OnClickYes();
        }
        // The yes tap follows the same order: callback first, then both are cleared, then the
        // dialog closes.
        ClearHandlers();
        CloseDialog(true);
    }
}
