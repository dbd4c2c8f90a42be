/// <summary>
/// Restart-sequence version of AcquireLocalizationInitAction sharing
/// CommonAcquireLocalizationAction; the literal dependency ids must match the restart start-game
/// and resource-service ACTION_ID values.
/// </summary>
public class AcquireLocalizationRestartAction : CommonAcquireLocalizationAction
{
    public const string ACTION_ID = "RESTART_ACTION_ACQUIRE_LOCALIZATION";
    public AcquireLocalizationRestartAction()
    {
        AddDependency("RESTART_ACTION_START_GAME");
        AddDependency("RESTART_ACTION_INIT_RESOURCE_SERVICE");
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
