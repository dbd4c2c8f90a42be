/*
 * Turns ELVOFEN analytics networking off at restart when ELVOFEN_ANALYTICS_PAUSABLE is true or
 * missing; ELVOFENAnalyticsRestartResumeAction turns networking back on and flushes the queue.
 */
using Cytera.Core;
using Cytera.ELVOFENAnalytics;

public class ELVOFENAnalyticsRestartPauseAction : GameInitAction
{
    public const string ACTION_ID = "RESTART_ACTION_PAUSE_ELVOFEN_ANALYTICS";

    public ELVOFENAnalyticsRestartPauseAction()
    {

    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        if (Configure.GetBool("ELVOFEN_ANALYTICS_PAUSABLE", true)) {
            ELVOFENAnalytics.SharedAnalytics.CanUseNetwork = false;
        }

        CompleteAction();
    }
}
