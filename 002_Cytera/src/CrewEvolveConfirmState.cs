/// <summary>
/// Context that confirms evolving one card. Entering sets the title and hint, then shows and
/// activates the evolve confirm frame with that card. Leaving hands the cleanup to
/// CrewSceneManager. Back always reports the press as handled. It cancels through the frame only
/// while the frame's dialog is active; otherwise it does nothing and this context stays.
/// </summary>
public class CrewEvolveConfirmState : BaseCrewContext
{
    private PlayerCardInstance _cardToEvolve;

    public CrewEvolveConfirmState(PlayerCardInstance card)
    {
        this._cardToEvolve = card;
    }

    public override bool HandleBackButton()
    {
        if (CrewSceneManager.Instance.EvolveConfirmFrame.dialogActive)
        {
            CrewSceneManager.Instance.EvolveConfirmFrame.HandleCancelButtonClick();
        }
        return true;
    }

    public override void EnterState(SceneContextId previousContext)
    {
        TitleBar.SetText(GameManager.TextManager.GetText("CREW_EVOLVE_TITLE", true), null, false);
        HintBar.SetText(GameManager.TextManager.GetText("CREW_EVOLVE_HINT", true));
        CrewSceneManager.Instance.EvolveConfirmFrame.gameObject.SetActive(true);
        CrewSceneManager.Instance.EvolveConfirmFrame.Activate(this._cardToEvolve);
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        CrewSceneManager.Instance.CleanEvolveConfirmFrame();
    }

    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewEvolveConfirm;
        }
    }
}
