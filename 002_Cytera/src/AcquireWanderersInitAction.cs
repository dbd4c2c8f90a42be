/// <summary>
/// Init step inheriting CommonAcquireWanderersAction behaviour; its single declared dependency is
/// the process-player step.
/// </summary>
public class AcquireWanderersInitAction : CommonAcquireWanderersAction
{
    public const string ACTION_ID = "INIT_ACTION_ACQUIRE_WANDERERS";
    public AcquireWanderersInitAction()
    {
        AddDependency(ProcessPlayerInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
