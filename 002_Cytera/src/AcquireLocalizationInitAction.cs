/// <summary>
/// Init-sequence step whose work is inherited from CommonAcquireLocalizationAction; it only adds
/// its id and dependencies on the start-game and resource-service actions.
/// </summary>
public class AcquireLocalizationInitAction : CommonAcquireLocalizationAction
{
    public const string ACTION_ID = "INIT_ACTION_ACQUIRE_LOCALIZATION";
    public AcquireLocalizationInitAction()
    {
        AddDependency(StartGameInitAction.ACTION_ID);
        AddDependency(InitializeResourceServiceInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
