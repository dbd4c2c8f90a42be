/*
 * Tells the player they are out of PVP bounties, with one button that closes the dialog. Start
 * sets the title, body and button texts from text keys.
 */
using Cytera.Valrevex.Common;
using UnityEngine;

public class OutOfPVPMoneyDialog : ConstructedSingleButtonDialog
{
    public override bool BackButtonClosesDialog { get { return true; } }

    private void Start()
    {
        DialogComp.SingleButtonWidget.SetHandler(HandleCloseButton);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "OUT_OF_BOUNTIES_BUTTON");
        DialogComp.TitleWidget.SetTitleByKey("OUT_OF_BOUNTIES_TITLE");
        DialogComp.SetBodyTextByKey("OUT_OF_BOUNTIES_BODY");
    }

    private void HandleCloseButton()
    {
        CloseDialog(true);
    }
}
