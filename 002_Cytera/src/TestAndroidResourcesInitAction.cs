/// <summary>
/// Runs the Android resource dialog after localization and the low-performance test, passing
/// CompleteAction as callback so the step finishes only when the dialog does.
/// </summary>
public class TestAndroidResourcesInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_TEST_ANDROID_RESOURCES";
    public TestAndroidResourcesInitAction()
    {
        AddDependency(ProcessLocalizationInitAction.ACTION_ID);
        AddDependency(TestLowPerformanceDeviceInitAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        DeviceProfileManager.TestAndroidResourceDialog(CompleteAction);
    }

}
