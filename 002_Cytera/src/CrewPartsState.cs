/// <summary>
/// Parts list context within the crew tabs, optionally tied to a card being trained. Entering first
/// runs the base setup that subscribes to tab buttons, then sets the title and hint and activates
/// the parts frame with the card. Leaving detaches the base listener before clearing and hiding the
/// frame. Back returns to CrewTrainState for that card, or to CrewState when no card was given. The
/// loading indicator is requested.
/// </summary>
public class CrewPartsState : BaseCrewState
{
    private PlayerCardInstance _cardToTrain;

    public CrewPartsState(PlayerCardInstance card = null)
    {
        this._cardToTrain = card;
    }

    public override bool HandleBackButton()
    {
        if (this._cardToTrain == null)
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewState(), false));
        }
        else
        {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewTrainState(this._cardToTrain, null), false));
        }
        return true;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        base.EnterState(previousContext);
        TitleBar.SetText(GameManager.TextManager.GetText("SQ_MAIN_TITLE_PARTS", true), null, false);
        HintBar.SetText(GameManager.TextManager.GetText("SQ_MAIN_HINT_PARTS", true));
        CrewSceneManager.Instance.PartsFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.PartsFrame.Activate(this._cardToTrain);
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        base.LeaveState(nextContext);
        CrewSceneManager.Instance.PartsFrame.ClearAll(true);
        CrewSceneManager.Instance.PartsFrame.gameObject.SetActive(false);
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewParts;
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
