/*
 * Restores ELVOFEN analytics networking and flushes the queue once the restart reaches the
 * pause-complete step, reversing ELVOFENAnalyticsRestartPauseAction.
 */
using Cytera.Core;
using Cytera.ELVOFENAnalytics;

public class ELVOFENAnalyticsRestartResumeAction : GameInitAction
{
    public const string ACTION_ID = "RESTART_ACTION_RESUME_ELVOFEN_ANALYTICS";

    public ELVOFENAnalyticsRestartResumeAction()
    {
        // Literal id; it must match the ACTION_ID of the pause-complete restart action.
        AddDependency("RESTART_ACTION_PAUSE_COMPLETE");
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        if (Configure.GetBool("ELVOFEN_ANALYTICS_PAUSABLE", true)) {
            ELVOFENAnalytics.SharedAnalytics.CanUseNetwork = true;
            ELVOFENAnalytics.SharedAnalytics.FlushAnalyticsQueue();
        }

        CompleteAction();
    }
}
