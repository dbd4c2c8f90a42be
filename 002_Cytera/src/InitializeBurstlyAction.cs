/*
 * Sets up Burstly ads only when enabled, not killed and allowed by the age gate, otherwise
 * completing at once. Completion then waits for the service callback, which creates interstitial
 * placements and requests the delayed pregame interstitial.
 */
using Cytera.Core;

public class InitializeBurstlyAction : GameInitAction
{
    public const string ACTION_ID = "INIT_ACTION_INITIALIZE_BURSTLY";

	public InitializeBurstlyAction()
	{
		AddDependency(ProcessWorldInitAction.ACTION_ID);
		AddDependency(ProcessPlayerInitAction.ACTION_ID);
		AddDependency(InitializeAgeGateManagerAction.ACTION_ID);
	}

    public override string ActionId { get { return ACTION_ID; } }

	public override void Execute()
	{
		// The kill switch defaults to -1, so a missing KILLSWITCH_BURSTLY key keeps Burstly off;
		// only an explicit 0 enables it.
		if(Configure.GetBool("BURSTLY", false) && Configure.GetInt("KILLSWITCH_BURSTLY", -1) == 0 && GameManager.AgeGateManager.IsBurstlyAllowed())
        {
			IBurstlyService burstlyService = new BurstlyService(OnInitializeComplete);
			// Registered before Init so OnInitializeComplete can look it up again through
			// ServiceLocator.
			ServiceLocator.Register<IBurstlyService>(burstlyService);
			burstlyService.Init();
        }
        else
        {
            CompleteAction();
        }
	}

	void OnInitializeComplete()
	{
		IBurstlyService burstlyService = ServiceLocator.GetService<IBurstlyService>(false);
		burstlyService.CreateInterstitialPlacements(new string[]{Configure.GetString("BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID", null), // pregame home screen
            Configure.GetString("BURSTLY_RESUME_INTERSTITIAL_ZONE_ID", null),// app resume
            Configure.GetString("BURSTLY_POST_LEVEL_INTERSTITIAL_ZONE_ID", null),
            Configure.GetString("BURSTLY_PRESHOP_INTERSTITIAL_ZONE_ID", null)});//pre shop
        GameManager.InfoManager.ShowPregameInterstitialWithDelay();

        CompleteAction();
	}
    
}
