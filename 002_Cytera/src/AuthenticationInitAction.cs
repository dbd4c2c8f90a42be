/*
 * Authenticates through the registered IPersistenceService and completes only from the service's
 * callback, so the action stays open until authentication reports back.
 */
using Cytera.Core;

public class AuthenticationInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_AUTHENTICATION";
    public AuthenticationInitAction()
    {
        AddDependency(TestConnectionInitAction.ACTION_ID);
        AddDependency(AcquireAnalyticsInitAction.ACTION_ID);
        AddDependency(InitializePlatformAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        ServiceLocator.GetService<IPersistenceService>(true).Authenticate(OnAuthenticationComplete);
    }

    /// <summary>
    /// Callback handed to Authenticate; it is the only path to CompleteAction in this action.
    /// </summary>
    void OnAuthenticationComplete()
    {
        CompleteAction();
    }

}
