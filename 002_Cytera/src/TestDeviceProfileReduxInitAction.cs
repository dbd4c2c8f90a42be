/// <summary>
/// Re-tests device quality and reports the settings once world and player are processed and the
/// first device-profile test is done; it completes synchronously with timing reporting on, and the
/// resource service step depends on it.
/// </summary>
public class TestDeviceProfileReduxInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_TEST_DEVICE_PROFILE_REDUX";

	public TestDeviceProfileReduxInitAction()
	{
		AddDependency(TestDeviceProfileInitAction.ACTION_ID);
		AddDependency(ProcessWorldInitAction.ACTION_ID);
		AddDependency(ProcessPlayerInitAction.ACTION_ID);
	}

    public override bool ReportTiming { get { return true; } }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		DeviceProfileManager.RetestDeviceQuality();
		DeviceProfileManager.ReportSettings();
		CompleteAction();
    }

}
