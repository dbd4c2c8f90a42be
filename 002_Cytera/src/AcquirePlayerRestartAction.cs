/// <summary>
/// Restart counterpart of AcquirePlayerInitAction, with timing reporting off; its one dependency is
/// a literal id that must match the restart start-game action.
/// </summary>
public class AcquirePlayerRestartAction : CommonAcquirePlayerAction
{
    public const string ACTION_ID = "RESTART_ACTION_ACQUIRE_PLAYER";
    public AcquirePlayerRestartAction()
    {
        AddDependency("RESTART_ACTION_START_GAME");
    }

    public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
