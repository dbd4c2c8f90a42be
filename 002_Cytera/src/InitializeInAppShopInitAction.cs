/*
 * Creates and registers the in-app shop service after world and player processing, then completes
 * synchronously; registration is unconditional, with no configuration flag checked.
 */
using Cytera.Core;

public class InitializeInAppShopInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_INIT_IN_APP_SHOP";

	public InitializeInAppShopInitAction()
	{
		AddDependency(ProcessWorldInitAction.ACTION_ID);
		AddDependency(ProcessPlayerInitAction.ACTION_ID);
	}

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		IInAppShopService inAppShopService = new InAppShopService();
		ServiceLocator.Register<IInAppShopService>(inAppShopService);
        CompleteAction();
    }
}
