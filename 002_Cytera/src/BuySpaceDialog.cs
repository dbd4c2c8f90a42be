/// <summary>
/// Confirms a purchase of more part or card slots. SetSpaceType picks the body text, cost and
/// currency from data properties by space type, treating any value other than Parts as cards, and
/// sets _dirty so that Update pushes the text and cost to the widgets. Buying checks the currency
/// and queues the transaction that matches the type. When the client completes it, a flytext event
/// is queued, the open crew or parts frame totals are refreshed and the dialog closes with
/// OnComplete.
/// </summary>
public class BuySpaceDialog : ConstructedCostButtonDialog
{
    private SpaceType _spaceType;
    private string _bodyText;

    public override bool BackButtonClosesDialog
    {
        get
        {
            return true;
        }
    }

    protected override void AfterStart()
    {
        DialogComp.TitleWidget.SetTitleByKey("MISDLG_BUY_SPACE_TITLE");
        DialogComp.LeftButtonWidget.SetHandler(HandleClose);
        DialogComp.RightButtonWidget.SetHandler(HandleBuy);
        DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "MISDLG_BUY_SPACE_BUTTON_NO");
        DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "MISDLG_BUY_SPACE_BUTTON_YES");

        // Set again after the widgets are wired, so Update fills the body and cost even when
        // SetSpaceType ran before Start.
        _dirty = true;
    }

    public void SetSpaceType(SpaceType spaceType)
    {
        _dirty = true;
        _spaceType = spaceType;
        
        switch(_spaceType)
        {
            case SpaceType.Parts:
                // The "ExtraSlots" token takes the expansion amount property.
                _bodyText = GameManager.TextManager.GetText("MISDLG_BUY_SPACE_TEXT_PARTS", "ExtraSlots", GameManager.DataManager.GetProp("PartSlotExpansionAmount"));
                _cost = GameManager.DataManager.GetPropAsInt("PartSlotExpansionCost");
                _currency = GameManager.DataManager.GetPropAsCurrency("PartSlotExpansionCurrency");
                break;
            case SpaceType.Cards:
            default:
                _bodyText = GameManager.TextManager.GetText("MISDLG_BUY_SPACE_TEXT_CARDS", "ExtraSlots", GameManager.DataManager.GetProp("CardSlotExpansionAmount"));
                _cost = GameManager.DataManager.GetPropAsInt("CardSlotExpansionCost");
                _currency = GameManager.DataManager.GetPropAsCurrency("CardSlotExpansionCurrency");
                break;
        }
    }

    void Update()
    {
        if(_dirty)
        {
            _dirty = false;

            DialogComp.BodyText.text = _bodyText;

            // SetCost stores the values again and updates the cost widget once the base Start has
            // run.
            SetCost(_currency, _cost);
        }
    }

    void HandleClose()
    {
        CloseDialog(true);
    }

    void HandleBuy()
    {
        // The cost is passed negated, as the change the purchase would make, and nothing is queued
        // when the check fails.
        if(GameManager.Player.CurrencyManager().CheckCurrency(_currency, -_cost, true, new OnCompleteDelegate(Show), true))
        {
            IPlayerTransaction trans;

            switch(_spaceType)
            {
                case SpaceType.Parts:
                    trans = new BuyPartSpaceTransaction();
                    break;
                case SpaceType.Cards:
                default:
                    trans = new BuyCardSpaceTransaction();
                    break;
            }

            // The dialog closes only here, so it stays open while the transaction is pending.
            trans.OnClientComplete = OnBuyComplete;

            GameManager.TransactionManager.QueueTransaction(trans);
        }
    }

    private void OnBuyComplete(IPlayerTransaction tran)
    {
        // Show flytext
        GameManager.EventManager.QueueEvent(new FullScreenTextEvent("SPACE_INCREASED", FlyText.Style.BONUS));

        // Upate the labels if active
        if(CrewSceneManager.Instance.IsCrewFrameActive())
        {
            CrewSceneManager.Instance.CrewFrame.UpdateTotalLabels();
        }
        if(CrewSceneManager.Instance.IsPartFrameActive())
        {
            CrewSceneManager.Instance.PartsFrame.UpdateTotalLabels();
        }

        // Close dialog
        CloseDialog();
    }
}
