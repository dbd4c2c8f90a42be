/*
 * Activates the transaction and common UI managers, adds the quest service to onboarding quests,
 * and registers player and server-settings managers as persistence transaction listeners before
 * starting the MOTD manager. ProcessAnalyticsInitAction depends on it.
 */
using Cytera.Core;

public class InitializeManagersInitAction : GameInitAction
{

    public const string ACTION_ID = "INIT_ACTION_INITALIZE_MANAGERS";
    public InitializeManagersInitAction()
    {
		AddDependency(ProcessWorldInitAction.ACTION_ID);
		AddDependency(ProcessPlayerInitAction.ACTION_ID);
    }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
		GameManager.TransactionManager.Activate();
		GameManager.CommonUIManager.Activate();
		
		// The quest service looked up here is the one SetupServicesInitAction registers.
		OnboardingQuests.Add(ServiceLocator.GetService<IQuestService>(true));
		    
        // Now that the managers are active we can register for transactions
        IPersistenceService persistenceService = ServiceLocator.GetService<IPersistenceService>(true);
        // Five listeners are registered; ClearDataRestartAction clears them through
        // ClearTransactionListeners at restart.
        persistenceService.RegisterTransactionListener(GameManager.Player.CurrencyManager());
        persistenceService.RegisterTransactionListener(GameManager.Player.PVPManager());
        persistenceService.RegisterTransactionListener(GameManager.Player.EnergyManager());
        persistenceService.RegisterTransactionListener(GameManager.Player.ServerMessageManager());
        persistenceService.RegisterTransactionListener(GameManager.ServerSettingsManager);
		GameManager.Player.MOTDManager().Init();
		CompleteAction();
    }
}
