/*
 * Restart step that pauses energy refresh, the transaction manager and the quest service, then
 * reports completion; its constructor lists the flush-transactions action as a dependency.
 */
using Cytera.Core;

public class PauseGameRestartAction : GameInitAction 
{
	public const string ACTION_ID = "RESTART_ACTION_PAUSE_GAME";
	
	public PauseGameRestartAction()
	{
		AddDependency("RESTART_ACTION_FLUSH_TRANSACTIONS");
	}

	public override string ActionId
	{
		get { return ACTION_ID; }
	}
	
	public override void Execute() 
	{
		GameManager.Player.EnergyManager().PauseRefresh();
		GameManager.TransactionManager.Pause();
		
		IQuestService questService = ServiceLocator.GetService<IQuestService>(true);
		questService.Pause();

		CompleteAction();
	}
}
