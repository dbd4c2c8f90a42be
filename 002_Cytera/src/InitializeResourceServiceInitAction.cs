/// <summary>
/// Resource-service init step inheriting its work from CommonResourceServiceAction; it depends on
/// world processing and the second device-profile test.
/// </summary>
public class InitializeResourceServiceInitAction : CommonResourceServiceAction
{
    public const string ACTION_ID = "INIT_ACTION_INIT_RESOURCE_SERVICE";
    public InitializeResourceServiceInitAction()
    {
        AddDependency(ProcessWorldInitAction.ACTION_ID);
        AddDependency(TestDeviceProfileReduxInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
