/// <summary>
/// Arena battle that takes its energy cost from the PVPEnergyCost property. The base StartBattle
/// calls DoStartBattle only after the squad and energy checks pass; it queues a match-started
/// transaction whose server reply supplies the opponent, which is wrapped in an arena battle
/// context and sent as a UI state change.
/// </summary>
public class PVPArenaInstance : BasePVPInstance
{
	public PVPArenaInstance()
	{
		_energyCost = GameManager.DataManager.GetPropAsInt("PVPEnergyCost");
	}

	protected override void DoStartBattle()
	{
		PVPArenaMatchStartedTransaction tran = new PVPArenaMatchStartedTransaction(this);
		tran.OnServerComplete = OnMatchStartedResults;
		GameManager.TransactionManager.QueueTransaction(tran);
	}
	
	private void OnMatchStartedResults(IPlayerTransaction tran)
	{
		PVPOpponent o = (tran as PVPArenaMatchStartedTransaction).GetOpponent();
		PVPArenaBattleContext c = new PVPArenaBattleContext(this, o);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(c));
	}
}
