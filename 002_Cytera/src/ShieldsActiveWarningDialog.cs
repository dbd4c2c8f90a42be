/*
 * Warns that shields are active before a mission battle. Confirming runs OnStartBattle if it was
 * set. With a callback the dialog closes with false; without one it closes with true. The callback
 * is cleared after each confirm and in ClearState, so a reused dialog cannot start a stale battle.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class ShieldsActiveWarningDialog : ConstructedTwoButtonDialog
{
    public override bool BackButtonClosesDialog { get { return true; } }

    public OnCompleteDelegate OnStartBattle = null;

    private void Start()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleLeftButton);
        DialogComp.RightButtonWidget.SetHandler(HandleRightButton);
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "BATTLE_SHIELDS_ACTIVE_BUTTON_NO");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "BATTLE_SHIELDS_ACTIVE_BUTTON_YES");
        DialogComp.TitleWidget.SetTitleByKey("BATTLE_SHIELDS_ACTIVE_TITLE");
        // The body's Activity token is filled with the mission activity text.
        var bodyMessage = GameManager.TextManager.GetText("BATTLE_SHIELDS_ACTIVE_BODY","Activity", GameManager.TextManager.GetText("BATTLE_SHIELDS_ACTIVITY_MISSION"));
        DialogComp.SetBodyText(bodyMessage);
    }

    public override void ClearState()
    {
        base.ClearState();
        OnStartBattle = null;
    }

    private void HandleLeftButton()
    {
        CloseDialog(true);
    }

    private void HandleRightButton()
    {
        if (OnStartBattle != null)
        {
            OnStartBattle();
            CloseDialog(false);
        }
        else
        {
            CloseDialog(true);
        }

        OnStartBattle = null;
    }
}
