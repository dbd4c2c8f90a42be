/// <summary>
/// Init-sequence step for fonts that inherits its work from CommonAcquireFontInitAction; it
/// declares dependencies on the start-game and resource-service actions.
/// </summary>
public class AcquireFontInitAction : CommonAcquireFontInitAction
{
    public const string ACTION_ID = "INIT_ACTION_ACQUIRE_FONT";
    public AcquireFontInitAction()
    {
        AddDependency(StartGameInitAction.ACTION_ID);
        AddDependency(InitializeResourceServiceInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
