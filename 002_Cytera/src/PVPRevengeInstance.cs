using SimpleJSON;

/// <summary>
/// Rematch against an opponent from the history list, with its own energy cost.
/// </summary>
public class PVPRevengeInstance : BasePVPInstance
{
	private PVPHistoryOpponent _opponent;

	/// <summary>
	/// Creates a new revenge instance on the specified history opponent.
	/// </summary>
	/// <param name="opponent">The opponent this user will be facing.</param>
	public PVPRevengeInstance(PVPHistoryOpponent opponent)
	{
		_opponent = opponent;
		_energyCost = GameManager.DataManager.GetPropAsInt("PVPEnergyCostRevenge");
	}

	/// <summary>
	/// Gets the number of PVP money the user will earn if they beat the
	/// opponent in the revenge match.
	/// If the opponent won originally then the returned value will be the
	/// PVP money, otherwise it will be 1.
	/// </summary>
	/// <returns>The amount of PVP money the user will earn.</returns>
	public int GetPVPMoneyWon()
	{
		if(_opponent.EnemyWon)
		{
			return _opponent.Opponent.PVPMoney;
		}
		// Beating an opponent the user had already beaten pays a flat 1.
		return 1;
	}

	/// <summary>
	/// Gets the historical opponent of this revenge battle.
	/// </summary>
	public PVPHistoryOpponent GetHistoryOpponent()
	{
		return _opponent;
	}

	/// <summary>
	/// Gets the opponent this battle will take place against.
	/// </summary>
	public PVPOpponent GetOpponent()
	{
		return _opponent.Opponent;
	}

	/// <summary>
	/// Starts the battle with this Revenge Instance.
	/// </summary>
	protected override void DoStartBattle()
	{
		PVPRevengeMatchStartedTransaction tran = new PVPRevengeMatchStartedTransaction(this);
		tran.OnServerComplete = OnMatchStartedResults;
		GameManager.TransactionManager.QueueTransaction(tran);
	}
	
	private void OnMatchStartedResults(IPlayerTransaction tran)
	{
		// The server's opponent replaces the stored one inside the history entry, so the change is
		// visible to everything that shares that entry.
		_opponent.Opponent = (tran as PVPRevengeMatchStartedTransaction).GetOpponent();
		PVPRevengeBattleContext c = new PVPRevengeBattleContext(this);
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(c));
	}
}
