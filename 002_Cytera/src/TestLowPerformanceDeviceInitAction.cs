/// <summary>
/// Runs the low-performance device test with CompleteAction as callback, so completion waits on the
/// test; it depends on localization and the blocked-device test.
/// </summary>
public class TestLowPerformanceDeviceInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_TEST_LOW_PERF_DEVICE";

	public TestLowPerformanceDeviceInitAction()
	{
		AddDependency(ProcessLocalizationInitAction.ACTION_ID);
		AddDependency(TestBlockDeviceInitAction.ACTION_ID);
	}

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		DeviceProfileManager.TestLowPerformanceDevice(CompleteAction);
    }

}
