/*
 * Shows the player's current card and part counts against their soft limits and lets them start
 * buying more space of either kind. Awake instantiates the dialog prefab and finds its component,
 * and Start wires the three buttons. Update rebuilds both labels only while _dirty is set, and the
 * base DoShow sets it, so the counts are refreshed once each time the dialog is shown. The parts
 * and cards buttons check whether expansion is allowed and, if so, force a BuySpaceDialog set to
 * that space type.
 */
using UnityEngine;

public class AddMoreSpaceDialog : BaseStandardDialog
{
    public AddMoreSpaceComponent DialogComp;

    void Awake()
    {
        // _prefab and _comp must be filled here, because the base DoShow and DoHide read _comp and
        // skip showing when _prefab is null.
        _prefab = LoadDialogPrefab("Dialog/AddMoreSpaceDialog");
        _comp = _prefab.GetComponentInChildren<AddMoreSpaceComponent>();

        DialogComp = _comp as AddMoreSpaceComponent;
    }

    /// <summary>
    /// Returning true lets the base HandleBackButton close this dialog and run OnComplete.
    /// </summary>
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
        DialogComp.CancelWidget.SetHandler(HandleCancel);
    }

    void Update()
    {
        if (_dirty)
        {
            // Cleared first so the text is built once per showing, not every frame.
            _dirty = false;

            string cardCountString = GameManager.Player.InventoryManager().GetCurrentCardCount.ToString();
            // A count above the soft limit is wrapped in colour markup, so 105 becomes
            // "[FF0000]105[-]" and shows red.
            if (GameManager.Player.InventoryManager().OverCardLimit > 0)
            {
                cardCountString = string.Format("[FF0000]{0}[-]", cardCountString);
            }

            string partCountString = GameManager.Player.InventoryManager().GetCurrentPartCount.ToString();
            if (GameManager.Player.InventoryManager().OverPartLimit > 0)
            {
                partCountString = string.Format("[FF0000]{0}[-]", partCountString);
            }

            // The tokens live in the shared TextManager and must be set before GetText, which
            // substitutes them into the two text keys.
            GameManager.TextManager.SetTokenValue("CardCount", cardCountString);
            GameManager.TextManager.SetTokenValue("MaxCardCount", GameManager.Player.InventoryManager().SoftCardLimit.ToString());
            GameManager.TextManager.SetTokenValue("PartCount", partCountString);
            GameManager.TextManager.SetTokenValue("MaxPartCount", GameManager.Player.InventoryManager().SoftPartLimit.ToString());

            DialogComp.CardText.text = GameManager.TextManager.GetText("MISDLG_ADD_MORE_SPACE_TEXT_CARDS");
            DialogComp.PartText.text = GameManager.TextManager.GetText("MISDLG_ADD_MORE_SPACE_TEXT_PARTS");
        }
    }

    void HandleCancel()
    {
        // Passing true runs OnComplete before the dialog manager closes this dialog.
        CloseDialog(true);
    }

    void HandleLeftButton()
    {
        // The left button is parts and the right button is cards.
        PopDialog(SpaceType.Parts);
    }

    void HandleRightButton()
    {
        PopDialog(SpaceType.Cards);
    }

    void PopDialog(SpaceType space)
    {
        // Nothing opens from here when the inventory manager refuses the expansion.
        if(GameManager.Player.InventoryManager().CheckAllowedExpansion(space, true))
        {
            BuySpaceDialog dialog = GameManager.DialogManager.ForceDialog<BuySpaceDialog>();
            dialog.SetSpaceType(space);
        }
    }
}
