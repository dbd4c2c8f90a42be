/// <summary>
/// Context that shows the evolve interstitial frame for one card. Entering sets the hint, then
/// shows and activates the frame with that card, and leaving hides it. Back queues a change to
/// CrewSingleCardState for the same card and reports the press as handled.
/// </summary>
public class CrewEvolveInterstitialState : BaseCrewContext
{
    private PlayerCardInstance _cardToEvolve;

    public CrewEvolveInterstitialState(PlayerCardInstance cardToEvolve)
    {
        this._cardToEvolve = cardToEvolve;
    }

    public override bool HandleBackButton()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrewSingleCardState(this._cardToEvolve, null), false));
        return true;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        HintBar.SetText(GameManager.TextManager.GetText("CREW_EVINT_HINT", true));
        CrewSceneManager.Instance.EvolveInterstitialFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.EvolveInterstitialFrame.Activate(this._cardToEvolve);
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        CrewSceneManager.Instance.EvolveInterstitialFrame.gameObject.SetActive(false);
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewEvolveInterstitial;
        }
    }
}
