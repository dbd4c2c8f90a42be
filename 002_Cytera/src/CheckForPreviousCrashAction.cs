/// <summary>
/// Asks the crash tracker to check for a previous crash once registration is declared done, then
/// completes synchronously without awaiting any callback; timing reporting is off.
/// </summary>
public class CheckForPreviousCrashAction : GameInitAction
{
	public const string ACTION_ID = "INIT_ACTION_CHECK_CRASH_TRACKER";

	public CheckForPreviousCrashAction()
	{
        AddDependency(RegistrationInitAction.ACTION_ID);
	}

    public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
		GameManager.CrashTracker.CheckForPreviousCrash();
		CompleteAction();
    }

}
