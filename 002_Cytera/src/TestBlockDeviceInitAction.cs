/// <summary>
/// Runs the blocked-device test with CompleteAction as its callback, so the step finishes only when
/// that test calls back; it depends on localization and the age gate.
/// </summary>
public class TestBlockDeviceInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_TEST_BLOCK_DEVICE";

	public TestBlockDeviceInitAction()
	{
		AddDependency(ProcessLocalizationInitAction.ACTION_ID);
		AddDependency(AgeGateInitAction.ACTION_ID);
	}

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		DeviceProfileManager.TestBlockDevices(CompleteAction);
    }

}
