/*
 * Shows either an out-of-credits notice or a buy-credits notice, with one closing button. SetType
 * marks the dialog dirty, and the next Update picks the title and body, so the texts follow
 * whichever type was set last.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class OutOfSoftMoneyDialog : ConstructedSingleButtonDialog
{
    private OutOfXType _outOfType;

    public override bool BackButtonClosesDialog { get { return true; } }

    /// <summary>
    /// Replaces the base Awake and loads the green-button variant of the constructed dialog prefab.
    /// </summary>
    protected override void Awake()
    {
        LoadPrefab("Dialog/ConstructedGreenButtonDialog");
    }
    
    private void Start ()
    {
        DialogComp.SingleButtonWidget.SetHandler(HandleCloseButton);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "OUT_OF_CREDITS_BUTTON_OK");
    }

    public void SetType(OutOfXType type)
    {
        _outOfType = type;
        _dirty = true;
    }

    private void Update()
    {
        if (_dirty)
        {
            _dirty = false;
            if (_outOfType == OutOfXType.Buy)
            {
                // Buy mode appends the player's current soft money to the title, after a space.
                DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetTextByKey("MISDLG_BUY_CREDITS_TITLE") + " " + GameManager.Player.CurrencyManager().SoftMoney.ToString());
                DialogComp.SetBodyTextByKey("MISDLG_BUY_CREDITS_BODY");
            }
            else
            {
                DialogComp.TitleWidget.SetTitleByKey("OUT_OF_CREDITS_TITLE");
                DialogComp.SetBodyTextByKey("OUT_OF_CREDITS_BODY");
            }
        }
    }

    private void HandleCloseButton()
    {
        CloseDialog(true);
    }
}
