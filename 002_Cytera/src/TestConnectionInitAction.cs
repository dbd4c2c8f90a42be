/// <summary>
/// Connection test step inheriting CommonTestConnectionAction; its only dependency is the first
/// device-profile test.
/// </summary>
public class TestConnectionInitAction : CommonTestConnectionAction
{
    public const string ACTION_ID = "INIT_ACTION_TEST_CONNECTION";
    public TestConnectionInitAction()
    {
        AddDependency(TestDeviceProfileInitAction.ACTION_ID);
    }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }
}
