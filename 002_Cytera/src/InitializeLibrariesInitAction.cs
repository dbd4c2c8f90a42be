/*
 * Starts the local notification manager, then optionally connects Tapjoy and registers a local
 * notification service, each gated by configuration flags, before completing synchronously.
 */
using Cytera.Core;

public class InitializeLibrariesInitAction : GameInitAction
{

    public const string ACTION_ID = "INIT_ACTION_INITIALIZE_LIBRARIES";
    public InitializeLibrariesInitAction()
    {
		AddDependency(TestConnectionInitAction.ACTION_ID);
		AddDependency(StartGameInitAction.ACTION_ID);
		AddDependency(ProcessWorldInitAction.ACTION_ID);
		AddDependency(InitializeAgeGateManagerAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		GameManager.LocalNotificationmanager.Init();
		
		// Tapjoy needs both the TAPJOY flag and age-gate permission; the callback handler is set
		// before connecting, and the NetworkUtils user id is set after.
		if(Configure.GetBool("TAPJOY", false) && GameManager.AgeGateManager.IsTapjoyAllowed())
        {
			TapjoyPlugin.SetCallbackHandler("__InfoManager__");
			TapjoyPlugin.RequestTapjoyConnect(Configure.GetString("TAPJOY_APP_ID", null), 
				Configure.GetString("TAPJOY_APP_SECRET", null));
			TapjoyPlugin.SetUserID(NetworkUtils.Instance.UserId);
        }

        // Independent of the Tapjoy branch; the manager Init above runs whatever this flag says.
        if (Configure.GetBool("LOCAL_NOTIFICATION", false))
        {
            ILocalNotificationService localNotification = new LocalNotificationService();
            ServiceLocator.Register<ILocalNotificationService>(localNotification);
        }
        CompleteAction();

    }
}
