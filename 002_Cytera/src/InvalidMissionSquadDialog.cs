/*
 * Lists the reasons a mission squad is invalid and offers to dismiss the dialog or go and edit the
 * crew. SetErrors writes the body, and Start wires the buttons and the disclaimer. The left button
 * and the back button close with OnComplete, and the right button closes all dialogs and queues
 * the crew state.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class InvalidMissionSquadDialog : BaseStandardDialog
{
    public InvalidMissionDialogComponent DialogComp;

    void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/InvalidSquadDialog");
        _comp = _prefab.GetComponentInChildren<InvalidMissionDialogComponent>();

        DialogComp = _comp as InvalidMissionDialogComponent;
    }

    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    void Start()
    {
        DialogComp.LeftButtonWidget.SetHandler(HandleLeftButton);
        DialogComp.RightButtonWidget.SetHandler(HandleRightButton);
        DialogComp.DisclaimerLabel.text = GameManager.TextManager.GetText("MISDLG_INVALID_SQUAD_DISCLAIM");
    }

    public void SetErrors(List<string> errors)
    {
        //Remove duplicate entries
        var distinctErrors = errors.Distinct().ToList();
        // Duplicates are dropped in first-seen order, so ["A","B","A"] becomes "* A\n* B"; an
        // empty list shows just "* ".
        DialogComp.BodyTextLabel.text = "* " + String.Join("\n* ", distinctErrors.ToArray()); 
    }
    
    void HandleLeftButton()
    {
        CloseDialog();
    }

    void HandleRightButton()
    {
        GameManager.DialogManager.CloseAll();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState()));
    }
}
