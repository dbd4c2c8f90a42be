/// <summary>
/// Context for evolving one card. Entering titles the screen with the evolve text followed by the
/// card's name, sets the hint, and activates the evolve frame. Leaving runs the frame's CleanUp and
/// hides it. Back hides the frame at once and queues a return to CrewSingleCardState for the card.
/// BreadcrumbParam gives the card's prototype id, or an empty string when there is no card.
/// EnterState reads the card's name, so it expects a card to be present.
/// </summary>
public class CrewEvolveState : BaseCrewContext
{
    private PlayerCardInstance _cardToEvolve;

    public CrewEvolveState(PlayerCardInstance card)
    {
        this._cardToEvolve = card;
    }

    public override string BreadcrumbParam()
    {
        if (this._cardToEvolve != null)
        {
            return this._cardToEvolve.GetPrototypeId();
        }
        return string.Empty;
    }

    public override bool HandleBackButton()
    {
        CrewSceneManager.Instance.EvolveFrame.gameObject.SetActive(false);
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(this._cardToEvolve, null), false));
        return true;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        string text = GameManager.TextManager.GetText("CREW_EVOLVE_TITLE", true) + " " + this._cardToEvolve.GetName();
        TitleBar.SetText(text, null, false);
        HintBar.SetText(GameManager.TextManager.GetText("CREW_EVOLVE_HINT", true));
        CrewSceneManager.Instance.EvolveFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.EvolveFrame.Activate(this._cardToEvolve);
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        CrewSceneManager.Instance.EvolveFrame.CleanUp();
        CrewSceneManager.Instance.EvolveFrame.gameObject.SetActive(false);
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewEvolve;
        }
    }
}
