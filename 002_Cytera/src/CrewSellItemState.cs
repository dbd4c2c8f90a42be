/// <summary>
/// Context for selling one sellable item. It also keeps a card being trained, to hand back on
/// return. Entering runs the base tab setup, sets the title and activates the sell frame with both;
/// leaving runs the base teardown and hides the frame. Back depends on the item's runtime type. A
/// parts set returns to CrewPartsState with the card, a card instance returns to CrewState, and any
/// other item leaves the press unhandled. The tabs are hidden.
/// </summary>
public class CrewSellItemState : BaseCrewState
{
    private ISellable _sellItem;
    private PlayerCardInstance _cardToTrain;

    public CrewSellItemState(ISellable sellItem, PlayerCardInstance cardToTrain)
    {
        this._cardToTrain = cardToTrain;
        this._sellItem = sellItem;
    }

    public override bool HandleBackButton()
    {
        if (this._sellItem is PartsSet)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewPartsState(this._cardToTrain), false));
            return true;
        }
        if (this._sellItem is BaseCardInstance)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
            return true;
        }
        return false;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        base.EnterState(previousContext);
        TitleBar.SetText(GameManager.TextManager.GetText("CREW_SELL_TITLE", true), null, false);
        CrewSceneManager.Instance.SellItemFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.SellItemFrame.Activate(this._sellItem, this._cardToTrain);
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        base.LeaveState(nextContext);
        CrewSceneManager.Instance.SellItemFrame.gameObject.SetActive(false);
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewSell;
        }
    }

    public override bool ShowTabs
    {
        get
        {
            return false;
        }
    }
}
