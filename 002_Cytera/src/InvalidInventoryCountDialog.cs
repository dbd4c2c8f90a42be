/*
 * Holds the player while they are over their card or part soft limit. Start builds a description
 * and an inventory text that gains one line for each category over its limit. The back button is
 * swallowed, so the player must either add space, which passes OnComplete to an
 * AddMoreSpaceDialog, or edit the team, which closes all dialogs and switches to the crew state.
 */
using UnityEngine;

public class InvalidInventoryCountDialog : BaseStandardDialog
{
    public InvalidInventoryDialogComponent DialogComp;
    
    void Awake()
    {
        _prefab = LoadDialogPrefab("Dialog/InvalidInventoryDialog");
        _comp = _prefab.GetComponentInChildren<InvalidInventoryDialogComponent>();
        
        DialogComp = _comp as InvalidInventoryDialogComponent;
    }
    
    void Start()
    {
        DialogComp.AddSpaceButtonWidget.SetHandler(HandleAddSpace);
        DialogComp.EditTeamButtonWidget.SetHandler(HandleEditTeam);

        // Description Label
        string inventoryShortText = GameManager.TextManager.GetText("MISDLG_INVALID_INVENTORY_TEXT2");
        DialogComp.DescriptionLabel.text = inventoryShortText;

        string inventoryText = GameManager.TextManager.GetText("MISDLG_INVALID_INVENTORY_TEXT1");

        // Its a bit double handed to set this twice, but it gives the flexibility to show the non over count towards the user, while still having the token available to be over written.
        int overCardCount = GameManager.Player.InventoryManager().OverCardLimit; 
        int overPartCount = GameManager.Player.InventoryManager().OverPartLimit;

        // Tokens are set only for a category over its limit, so when only parts are over, the card
        // tokens keep whatever value they were last given.
        if(overCardCount > 0)
        {
            string currentCardCount = GameManager.Player.InventoryManager().GetCurrentCardCount.ToString();
            currentCardCount = string.Format("[FF0000]{0}[-]", currentCardCount);
            GameManager.TextManager.SetTokenValue("CardCount", currentCardCount); 
            GameManager.TextManager.SetTokenValue("MaxCardCount", GameManager.Player.InventoryManager().SoftCardLimit.ToString());

            // The leading newline is removed by the Trim below when the base text is empty, so ""
            // plus "\n" plus the cards line becomes just the cards line.
            inventoryText += "\n" + GameManager.TextManager.GetText("MISDLG_ADD_MORE_SPACE_TEXT_CARDS");
        }

        if(overPartCount > 0)
        {
            string currentPartCount = GameManager.Player.InventoryManager().GetCurrentPartCount.ToString();
            currentPartCount = string.Format("[FF0000]{0}[-]", currentPartCount);
            GameManager.TextManager.SetTokenValue("PartCount", currentPartCount);
            GameManager.TextManager.SetTokenValue("MaxPartCount", GameManager.Player.InventoryManager().SoftPartLimit.ToString());

            inventoryText += "\n" + GameManager.TextManager.GetText("MISDLG_ADD_MORE_SPACE_TEXT_PARTS");
        }

        DialogComp.InventoryCountLabel.text = inventoryText.Trim();
    }

    void HandleAddSpace()
    {
        AddMoreSpaceDialog dialog = GameManager.DialogManager.ForceDialog<AddMoreSpaceDialog>();
        // OnComplete is handed on and CloseDialog(false) does not run it now; it fires when the
        // new dialog closes with completion.
        dialog.OnComplete = OnComplete;
        CloseDialog(false);
    }

    void HandleEditTeam()
    {
        // Every dialog is closed before the UI switches to the crew state.
        GameManager.DialogManager.CloseAll();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState()));
    }

    public override bool HandleBackButton(BackButtonEvent evt)
    {
        // We don't allow to return without figuring out how you'd like to figure your inventory
        return true;
    }
}
