/*
 * Entering this context shows and activates the main frame, Back returns to the PVP main screen,
 * and the hint button opens the league info dialog.
 */
using Cytera.Valrevex.Common;

public class LeaderboardMainContext : BaseLeaderboardContext
{
    override public SceneContextId ContextId
    {
        get { return  SceneContextId.LeaderboardMain;}
    }

    public override void EnterState(SceneContextId previousContext)
    {
        LeaderboardSceneManager.Instance.LeaderboardMainFrame.gameObject.SetActive(true);
        LeaderboardSceneManager.Instance.LeaderboardMainFrame.Activate();
    }

    public override bool HandleBackButton()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), false));
        // True marks the back press as handled.
        return true;
    }

    public override void HandleHintButton()
    {
        GameManager.DialogManager.ForceDialog<PVPLeagueInfoDialog>();
    }
}
