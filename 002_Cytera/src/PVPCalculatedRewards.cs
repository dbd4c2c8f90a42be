using BaseLib;

/// <summary>
/// Client-side reward tally; one instance is meant for one run and counts its defeated enemies.
/// </summary>
public class PVPCalculatedRewards : BasePVPRewards
{
	private int _enemies;
	private LeagueInstance _league;
	
	/// <summary>
	/// Contracts a PVPCalculatedRewards. Next time you create a new one, create another one!
	/// </summary>
	/// <param name="league">The current league the user is in.</param>
	public PVPCalculatedRewards(LeagueInstance league)
	{
		_league = league;
	}
		
	/// <summary>
	/// Increments the number of defeated enemies by 1.
	/// </summary>
	public void DefeatEnemy()
	{
		_enemies++;
	}

	/// <summary>
	/// Gets the number of defeated enemies this played beat.
	/// </summary>
	/// <returns>The number of defeated enemies.</returns>
	public override int DefeatedEnemies()
	{
		return _enemies;
	}

	/// <summary>
	/// Calculates the amount of pvp money this user had won.
	/// </summary>
	/// <returns>The calculated pvp money this user had won.</returns>
	public override int PVPMoneyWon()
	{
		int pvpMoney = 0;
		// Sums the league bounties for enemies 1 to _enemies; with bounties [10, 20, 30] and two
		// wins this gives 30.
		for(int i = 1; i <= _enemies; i++)
		{
			pvpMoney += PVPMoneyFromEnemy(_league, i);
		}
		return pvpMoney;
	}
	
	/// <summary>
	/// Calculates how much PVP money was earned from a battle with a random
	/// number of enemies played with a specific league and how far
	/// they arrived in the set.
	/// </summary>
	/// <param name="league">The curent league the player was in.</param>
	/// <param name="enemyNum">The enemy the player is in. Based at 1 being the first.</param>
	/// <returns>The amount of PVP money earned for this battle.</returns>
	public static int PVPMoneyFromEnemy(LeagueInstance league, int enemyNum)
	{
		// Returns 0 for a null league or an enemy number outside 1..BattleBounties.Count.
		if(league != null && enemyNum >= 1 && enemyNum <= league.BattleBounties.Count)
		{
			return league.BattleBounties[enemyNum-1];
		}
		return 0;
	}
}
