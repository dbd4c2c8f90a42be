using BaseLib;
using System;
using System.Collections.Generic;

/// <summary>
/// Collects opponents and win or loss results for a run of arena battles until the awards are
/// shown.
/// </summary>
public class PVPArenaAwardsAccumulator
{
	private LeagueInstance _league;
	private List<PVPOpponent> _opponents = new List<PVPOpponent>();
	private List<bool> _battleResults = new List<bool>();

	/// <summary>
	/// Creates a new accumulator to store the results of battles
	/// that occurred before an award banner shows up.
	/// </summary>
	/// <param name="league">The league all of these battles were played in.</param>
	public PVPArenaAwardsAccumulator(LeagueInstance league)
	{
		_league = league;
	}

	/// <summary>
	/// Records an opponent to get information from when getting awards.
	/// </summary>
	/// <param name="opponent">An opponent faced in an arena battle.</param>
	public void RecordOpponent(PVPOpponent opponent)
	{
		// Opponents and results are kept in separate lists; their counts can differ, and later
		// lookups stop at the shorter one.
		_opponents.Add(opponent);
	}

	/// <summary>
	/// record the result of a match to get information from when getting awards.
	/// </summary>
	/// <param name="playerWon">If true, the player won. Otherwise, they lost.</param>
	public void RecordResult(bool playerWon)
	{
		_battleResults.Add(playerWon);
	}

	/// <summary>
	/// The number of successfully faced battles recorded.
	/// </summary>
	/// <returns>The battle count.</returns>
	public int BattleCount()
	{
		// Counts recorded opponents, not results, so a battle with no recorded result is still
		// counted.
		return _opponents.Count;
	}

	/// <summary>
	/// The total amount of PVP money earned or lost from the opponents faced.
	/// </summary>
	public int TotalPVPMoney()
	{
		int total = 0;
		// The loop is 1-based to match enemyNum; with two opponents it sums each opponent's
		// PVPMoney plus the league bounties for enemies 1 and 2.
		for(int i = 1; i <= _opponents.Count; i++)
		{
			total += _opponents[i-1].PVPMoney + BasePVPMoneyFromEnemy(i);
		}
		return total;
	}

	/// <summary>
	/// Gets the total number of ELO change for battles recorded.
	/// </summary>
	public int TotalEloDiff()
	{
		int total = 0;
		// Indices with no matching opponent add 0, so this total never reads past the opponent
		// list.
		for(int i = 0; i < _battleResults.Count; i++)
		{
			total += EloDiffFromEnemy(i + 1);
		}
		return total;
	}

	/// <summary>
	/// The amount of PVP received or lost from beating or losing to an enemy
	/// in whatever league the player was in when this accumulator was created.
	/// This value does not include PVP money earned or lost from shields.
	/// </summary>
	/// <param name="enemyNum">Which enemy to get the information of. 
	/// 1 starts the count at the first enemy faced after arena battle started.</param>
	/// <returns>PVP money won or lost.</returns>
	public int BasePVPMoneyFromEnemy(int enemyNum)
	{
		return PVPCalculatedRewards.PVPMoneyFromEnemy(_league, enemyNum);
	}

	/// <summary>
	/// The amount of PVP received or lost from shields on a battle in the fight series
	/// in whatever league the player was in when this accumulator was created.
	/// </summary>
	/// <param name="enemyNum">Which enemy to get the information of. 
	/// 1 starts the count at the first enemy faced after arena battle started.</param>
	/// <returns>PVP money won lost from shields faced on this battle.</returns>
	public int BonusPVPMoneyFromEnemy(int enemyNum)
	{
		if(enemyNum >= 1 && enemyNum <= _opponents.Count)
		{
			return _opponents[enemyNum-1].PVPMoney;
		}
		return 0;
	}

	/// <summary>
	/// How much the ELO of the player changed in the battle presided by the enemy.
	/// </summary>
	/// <param name="enemyNum">Which enemy to get the information of. 
	/// 1 starts the count at the first enemy faced after arena battle started.</param>
	public int EloDiffFromEnemy(int enemyNum)
	{
		int i = enemyNum-1;
		if(i >= 0 && i < _opponents.Count && i < _battleResults.Count)
		{
			// EloWin is used for a win and EloLoss for a loss; EloLoss holds a negative number, as
			// the fake opponents show.
			return _battleResults[i] ? _opponents[i].EloWin : _opponents[i].EloLoss;
		}
		return 0;
	}
}
