/// <summary>
/// Player processing step inheriting CommonProcessPlayerAction; it depends on the acquired player
/// and the processed world.
/// </summary>
public class ProcessPlayerInitAction : CommonProcessPlayerAction
{
    public const string ACTION_ID = "INIT_ACTION_PROCESS_PLAYER";

    public ProcessPlayerInitAction()
    {
		AddDependency(AcquirePlayerInitAction.ACTION_ID);
		AddDependency(ProcessWorldInitAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }
}
