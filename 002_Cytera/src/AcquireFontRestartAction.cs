/// <summary>
/// Restart-sequence counterpart of AcquireFontInitAction; its dependencies are literal ids that
/// must match the restart start-game and resource-service actions.
/// </summary>
public class AcquireFontRestartAction : CommonAcquireFontInitAction
{
    public const string ACTION_ID = "RESTART_ACTION_ACQUIRE_FONT";
    public AcquireFontRestartAction()
    {
        AddDependency("RESTART_ACTION_START_GAME");
        AddDependency("RESTART_ACTION_INIT_RESOURCE_SERVICE");
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
