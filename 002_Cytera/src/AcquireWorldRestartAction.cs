/// <summary>
/// Restart counterpart of AcquireWorldInitAction; its one literal dependency id must match the
/// restart start-game action.
/// </summary>
public class AcquireWorldRestartAction : CommonAcquireWorldAction
{
    public const string ACTION_ID = "RESTART_ACTION_ACQUIRE_WORLD";
    public AcquireWorldRestartAction()
    {
        AddDependency("RESTART_ACTION_START_GAME");
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
