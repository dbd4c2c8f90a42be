/*
 * Registers the platform service and copies its version into NetworkUtils.ClientVersion,
 * completing synchronously; it declares no dependencies, and authentication, registration and the
 * game-load report depend on it.
 */
using Cytera.Core;

public class InitializePlatformAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_INITIALIZE_PLATFORM";

	public InitializePlatformAction()
	{
	}

    public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        IPlatformService platform = new PlatformService();
        ServiceLocator.Register<IPlatformService>(platform);
        NetworkUtils.Instance.ClientVersion = platform.GetVersion();
		CompleteAction();
    }

}
