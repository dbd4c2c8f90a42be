/// <summary>
/// Context showing one card in the detail frame. The constructor keeps the selection only when it
/// is a PlayerCardInstance and stores null otherwise, along with an optional card being trained.
/// Entering shows and activates the detail frame with both, and leaving clears and hides it. Back
/// always queues CrewState. BreadcrumbParam returns the selected card's prototype id or an empty
/// string, and the loading indicator is requested.
/// </summary>
public class CrewSingleCardState : BaseCrewContext
{
    private PlayerCardInstance _cardSelected;
    private PlayerCardInstance _cardToTrain;

    public CrewSingleCardState(BaseCardInstance cardSelected, PlayerCardInstance cardToTrain = null)
    {
        this._cardToTrain = cardToTrain;
        this._cardSelected = cardSelected as PlayerCardInstance;
    }

    public override string BreadcrumbParam()
    {
        if (this._cardSelected != null)
        {
            return this._cardSelected.GetPrototypeId();
        }
        return string.Empty;
    }

    public override bool HandleBackButton()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
        return true;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        CrewSceneManager.Instance.DetailFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.DetailFrame.Activate(this._cardSelected, this._cardToTrain);
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        CrewSceneManager.Instance.DetailFrame.ClearAll();
        CrewSceneManager.Instance.DetailFrame.gameObject.SetActive(false);
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewSingleCard;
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
