/*
 * Activates the reporting manager after the start-game step and completes synchronously, without
 * waiting for any callback; timing reporting is turned off.
 */
using Cytera.Core;

public class InitializeReportingInitAction : GameInitAction
{
	public const string ACTION_ID = "INIT_ACTION_INITIALIZE_REPORTING";

	public InitializeReportingInitAction()
	{
        AddDependency(StartGameInitAction.ACTION_ID);
	}

    public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
		GameManager.ReportingManager.Activate();
		CompleteAction();
    }

}
