/// <summary>
/// Context showing one parts set in the part detail frame, together with an optional card being
/// trained. Entering shows the frame and activates it with both, and leaving clears and hides it.
/// Back queues CrewPartsState with the same card, so the parts list reopens for that training card.
/// BreadcrumbParam reports the part's prototype id or an empty string, and the loading indicator is
/// requested.
/// </summary>
public class CrewPartsSingleCardState : BaseCrewContext
{
    private PartsSet _selectedPart;
    private PlayerCardInstance _cardToTrain;

    public CrewPartsSingleCardState(PartsSet partSelected, PlayerCardInstance cardToTrain)
    {
        this._cardToTrain = cardToTrain;
        this._selectedPart = partSelected;
    }

    public override string BreadcrumbParam()
    {
        if (this._selectedPart != null)
        {
            return this._selectedPart.GetPrototypeId();
        }
        return string.Empty;
    }

    public override bool HandleBackButton()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewPartsState(this._cardToTrain), false));
        return true;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        CrewSceneManager.Instance.PartDetailFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.PartDetailFrame.Activate(this._selectedPart, this._cardToTrain);
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        CrewSceneManager.Instance.PartDetailFrame.ClearAll();
        CrewSceneManager.Instance.PartDetailFrame.gameObject.SetActive(false);
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewPartsSingleCard;
        }
    }

    public override bool ShowLoadingIndicator
    {
        get
        {
            return true;
        }
    }
}
