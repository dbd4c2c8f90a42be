/*
 * Final restart step. It lists the processed world, processed player, wanderers and processed
 * localization actions as dependencies, then turns back on what PauseResumeManager's pause handler
 * switched off.
 */
using Cytera.Core;

public class PauseCompleteRestartAction : GameInitAction
{
	public const string ACTION_ID = "RESTART_ACTION_PAUSE_COMPLETE";
	
	public PauseCompleteRestartAction() : base()
	{
		AddDependency(ProcessWorldRestartAction.ACTION_ID);
		AddDependency(ProcessPlayerRestartAction.ACTION_ID);
		AddDependency(AcquireWanderersRestartAction.ACTION_ID);
		AddDependency(ProcessLocalizationRestartAction.ACTION_ID);
	}
	
	public override bool ReportTiming
	{
		get
		{
			return false;
		}
	}
	
	public override string ActionId
	{
		get
		{
			return ACTION_ID;
		}
	}
	
	/// <summary>
	/// Runs synchronously and completes at once. It activates the transaction manager, energy
	/// refresh and quest service, and registers the player's currency, PVP, energy and server
	/// message managers plus the server settings manager as persistence transaction listeners. It
	/// then restarts connection polling.
	/// </summary>
	public override void Execute()
	{
		GameManager.TransactionManager.Activate();
		GameManager.Player.EnergyManager().ActivateRefresh();
		ServiceLocator.GetService<IQuestService>().Activate();
		
		IPersistenceService persistenceService = ServiceLocator.GetService<IPersistenceService>();
		persistenceService.RegisterTransactionListener(GameManager.Player.CurrencyManager());
		persistenceService.RegisterTransactionListener(GameManager.Player.PVPManager());
		persistenceService.RegisterTransactionListener(GameManager.Player.EnergyManager());
		persistenceService.RegisterTransactionListener(GameManager.Player.ServerMessageManager());
		persistenceService.RegisterTransactionListener(GameManager.ServerSettingsManager);
		
		GameManager.ConnectionManager.StartPolling();
		
		CompleteAction();
	}
}
