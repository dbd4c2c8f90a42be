/*
 * Resumes ELVOFEN analytics networking and flushes its queue after Game Center init, reversing the
 * pause ELVOFENAnalyticsInitAction applies.
 */
using Cytera.Core;
using Cytera.ELVOFENAnalytics;

public class ELVOFENAnalyticsInitResumeAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_RESUME_ELVOFEN_ANALYTICS";

    public ELVOFENAnalyticsInitResumeAction()
    {
        AddDependency(InitializeGameCenterInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        // Same key with the same true default as the pause, so networking is re-enabled only where
        // it was turned off.
        if (Configure.GetBool("ELVOFEN_ANALYTICS_PAUSABLE", true)) {
            ELVOFENAnalytics.SharedAnalytics.CanUseNetwork = true;
            ELVOFENAnalytics.SharedAnalytics.FlushAnalyticsQueue();
        }

        CompleteAction();
    }
}
