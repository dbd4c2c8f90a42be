/// <summary>
/// Restart counterpart of AcquireWanderersInitAction; its literal dependency id must match the
/// restart process-player action's ACTION_ID.
/// </summary>
public class AcquireWanderersRestartAction : CommonAcquireWanderersAction
{
    public const string ACTION_ID = "RESTART_ACTION_ACQUIRE_WANDERERS";
	public AcquireWanderersRestartAction()
    {
        AddDependency("RESTART_ACTION_PROCESS_PLAYER");
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
