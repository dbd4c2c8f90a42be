/// <summary>
/// World processing step inheriting CommonProcessWorldAction; its one dependency is the acquired
/// world.
/// </summary>
public class ProcessWorldInitAction : CommonProcessWorldAction
{
    public const string ACTION_ID = "INIT_ACTION_PROCESS_WORLD";
    public ProcessWorldInitAction()
    {
        AddDependency(AcquireWorldInitAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }
}
