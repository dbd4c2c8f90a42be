/*
 * Registers the user through IPersistenceService after authentication and platform setup;
 * completion is deferred to OnRegistrationComplete, so the step stays open until the service calls
 * back.
 */
using Cytera.Core;

public class RegistrationInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_REGISTRATION";

	public RegistrationInitAction()
	{
		AddDependency(AuthenticationInitAction.ACTION_ID);
		AddDependency(InitializePlatformAction.ACTION_ID);
	}

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		ServiceLocator.GetService<IPersistenceService>(true).RegisterUser(OnRegistrationComplete);
    }

    void OnRegistrationComplete()
    {
        CompleteAction();
    }
}
