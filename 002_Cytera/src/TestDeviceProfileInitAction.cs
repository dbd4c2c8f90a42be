/// <summary>
/// Tests device quality synchronously after dialogs are initialized, with timing reporting on;
/// TestConnectionInitAction and TestDeviceProfileReduxInitAction both depend on it.
/// </summary>
public class TestDeviceProfileInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_TEST_DEVICE_PROFILE";

	public TestDeviceProfileInitAction()
	{
        AddDependency(InitializeDialogsInitAction.ACTION_ID);
	}

    public override bool ReportTiming { get { return true; } }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		DeviceProfileManager.TestDeviceQuality();
		CompleteAction();
    }

}
