/*
 * Registers the core services in ServiceLocator: a networked or local persistence service chosen
 * by NETWORK_MODE, then coroutine, frame sampler and quest services added as components on the
 * services node. It completes synchronously, and later steps such as authentication and the
 * managers step look these services up.
 */
using Cytera.Core;

public class SetupServicesInitAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_SETUP_SERVICES";

	public SetupServicesInitAction()
	{
		AddDependency(InitializeDefaultLocalizationInitAction.ACTION_ID);
	}

	public override bool ReportTiming { get { return false; } }

    public override string ActionId
    {
        get { return ACTION_ID; }
    }

    public override void Execute()
    {
        IPersistenceService persistenceService;
        // NETWORK_MODE defaults to false, so a missing key selects LocalPersistenceService.
        if (Configure.GetBool("NETWORK_MODE", false))
        {
            persistenceService = new NetworkedPersistenceService();
        }
        else
        {
            persistenceService = new LocalPersistenceService();
        }
        ServiceLocator.Register<IPersistenceService>(persistenceService);

        // These component services live on GameManager.ServicesNode, the same node the analytics
        // object is parented to.
        ICoroutineService CoroutineManager = GameManager.ServicesNode.AddComponent<CoroutineManager>();
        ServiceLocator.Register<ICoroutineService>(CoroutineManager);

            IFrameSamplerService frameSamplerService = GameManager.ServicesNode.AddComponent<Cytera.Core.SimpleFrameSamplerService>();
            ServiceLocator.Register<IFrameSamplerService>(frameSamplerService);

		// Register the Quest services
		SWQuestService Quest = GameManager.ServicesNode.AddComponent<SWQuestService>();
		ServiceLocator.Register<IQuestService>(Quest);

        CompleteAction();
    }

}
