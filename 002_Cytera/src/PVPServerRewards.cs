using System.Collections.Generic;

/// <summary>
/// Rewards taken from the server's player changes rather than from the league bounties.
/// </summary>
public class PVPServerRewards : BasePVPRewards
{
	private int _enemies;
	private int _pvpMoney;
	
	/// <summary>
	/// Creates new PVP server rewards with a list of player changes and how many enemies were defeated.
	/// </summary>
	/// <param name="rewards">The rewards from the server.</param>
	/// <param name="enemies">The number of enemies that were defeated.</param>
	public PVPServerRewards(List<IPlayerChange> rewards, int enemies)
	{
		foreach(IPlayerChange change in rewards)
		{
			// Only money changes are summed; every other kind of change is ignored.
			if(change is ModifyPvpMoneyChange)
			{
				_pvpMoney += (change as ModifyPvpMoneyChange).GetDelta();
			}
		}
		_enemies = enemies;
	}

	/// <summary>
	/// The number of enemies this user had sucessfully defeated.
	/// </summary>
	/// <returns>The number of enemies defeated.</returns>
	public override int DefeatedEnemies()
	{
		return _enemies;
	}

	/// <summary>
	/// The amount of PVP money the user had won.
	/// </summary>
	/// <returns>The PVP money won.</returns>
	public override int PVPMoneyWon()
	{
		return _pvpMoney;
	}
}
