public class AcquireAnalyticsInitAction : GameInitAction
{

    public const string ACTION_ID = "INIT_ACTION_ACQUIRE_ANALYTICS";
    public AcquireAnalyticsInitAction()
	{
        // These ids are literals, so they must match the TestConnection and ELVOFENAnalytics ACTION_ID
        // values exactly.
        AddDependency("INIT_ACTION_TEST_CONNECTION");
        AddDependency("INIT_ACTION_ELVOFEN_ANALYTICS");

	}

    public override bool ReportTiming { get { return false; } }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        GameAnalytics.Init();
        CompleteAction();
    }
}
