/*
 * Registers a FacebookService only when the FACEBOOK flag is on, the platform account is
 * unrestricted and the age gate allows Facebook; otherwise nothing is registered, and either way
 * the step completes synchronously.
 */
using Cytera.Core;

public class InitializeFacebookAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_INIT_FACEBOOK";

    public InitializeFacebookAction()
    {
        AddDependency(InitializeAgeGateManagerAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        if (Cytera.Core.Configure.GetBool("FACEBOOK", false) &&
            !ServiceLocator.GetService<IPlatformService>(false).IsRestrictedAccount() &&
            GameManager.AgeGateManager.IsFacebookAllowed())
        {
            IFacebookService facebook = new FacebookService();
            ServiceLocator.Register<IFacebookService>(facebook);
        }

        CompleteAction();
    }


}
