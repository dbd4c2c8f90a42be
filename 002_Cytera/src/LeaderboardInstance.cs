/*
 * Holds one league's leaderboard as a list of entries kept sorted by rank. LoadBoard asks the
 * persistence service to fill it; completion goes through OnPopulateComplete, which stamps the
 * fetch time and fires the callback. ReadFromServer replaces the entries from a "leaders" array.
 * UpdateLeaderboardUser re-ranks the list locally when one player's score changes, and IsValid
 * reports whether the last fetch is under five minutes old.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx;
using SimpleJSON;

using Cytera.MobileNetwork;

/*==============================================================================
    LeaderboardEntry
==============================================================================*/
public class LeaderboardEntry
{
    public LeaderboardEntry(JSONNode data)
    {
		_playerId = (string)data["userId"];
		_playerName = (string)data["name"];
		_rank = data["rank"].AsInt;
		_previousRank = data["previousRank"].AsInt;
		_score = data["score"].AsInt;
	}

    public LeaderboardEntry(string playerId, string playerName, int rank, int previousRank, int score)
    {
		_playerId = playerId;
		_playerName = playerName;
		_rank = rank;
		_previousRank = previousRank;
		_score = score;
	}

    public void ResetValues(int rank, int score)
    {
		_rank = rank;
		_score = score;
	}

    public string						PlayerId				{ get { return _playerId; }}
    public string						Name					{ get { return _playerName; }}
    public int							Rank					{ get { return _rank; }}
    public int							PreviousRank			{ get { return _previousRank; }}
    public int							Score					{ get { return _score; }}
    /// <summary>
    /// Positive when the player climbed, e.g. previous rank 10 and rank 7 give 3. New entries
    /// report 0.
    /// </summary>
    public int							Delta					{ get { return IsNew ? 0 : _previousRank - _rank; }}
    /// <summary>
    /// A previous rank of 0 or less marks an entry as new.
    /// </summary>
    public bool							IsNew					{ get { return _previousRank < 1; }}

	// data
	private string _playerId;
	private string _playerName;
	private int _rank;
	private int _previousRank;
	private int _score;
}

/*==============================================================================
    LeaderboardInstance
==============================================================================*/
public class LeaderboardInstance
{
    public LeaderboardInstance(string leagueId)
    {
		_leagueId = leagueId;
	}
	
    public string						LeagueId				{ get { return _leagueId; }}
	private string _leagueId;
	
	/// <summary>
	/// Every league id except "top_players" counts as a user cohort.
	/// </summary>
	public bool UserCohort				{ get { return _leagueId != "top_players"; }}

    public List<LeaderboardEntry>		Entries					{ get { return _entries; }}
	private List<LeaderboardEntry> _entries = new List<LeaderboardEntry>();

	private long _lastFetched = -1;
	
	public const int LEADERBOARD_TIMEOUT_SECONDS = 5 * 60;

    /// <summary>
    /// False until a fetch completes, then true for 300 seconds of server time.
    /// </summary>
    public bool IsValid() { return (_lastFetched > 0) && (_lastFetched + LEADERBOARD_TIMEOUT_SECONDS) > NetworkUtils.Instance.ServerTimeSeconds; }
    
	public void UpdateLeaderboardUser(string userId, string userName, int score)
	{
		LeaderboardEntry leaderboardEntry = null;
		
		int userIndex = _entries.FindIndex(delegate(LeaderboardEntry e) { return e.PlayerId == userId; } );

		if(userIndex == -1)
		{
			// A player not on the board starts as rank 1 with score 0, so the re-ranking below
			// treats the whole new score as a rise from zero.
			leaderboardEntry = new LeaderboardEntry(userId, userName, 1, 0, 0);
		}
		else
		{
			leaderboardEntry = _entries[userIndex];
		}
		
		if(leaderboardEntry.Score != score)
		{
			_entries.Remove(leaderboardEntry);
			
			// Entries scoring strictly between the old and new score shift one place: down (rank +
			// 1) when the user rose past them, up when the user fell below them. Entries tied with
			// either score keep their rank.
			int deltaChange = score > leaderboardEntry.Score ? 1 : -1;
			int ceiling = Mathf.Max(score, leaderboardEntry.Score);
			int floor = Mathf.Min(score, leaderboardEntry.Score);
			
			int userNewRank = 1;
			
			for(int i = 0; i < _entries.Count; i++)
			{
				if(_entries[i].Score < ceiling && _entries[i].Score > floor)
				{
					_entries[i].ResetValues(_entries[i].Rank + deltaChange, _entries[i].Score);
				}
				
				// Because the list is sorted by rank, the last higher-scoring entry scanned sets
				// the user's rank. Example: A 500 rank 1, B 300 rank 2, C 200 rank 3, and a new
				// user scoring 250. A and B give 2 then 3, C moves to rank 4, and the user takes
				// rank 3.
				if(score < _entries[i].Score)
				{
					userNewRank = _entries[i].Rank + 1;
				}
			}
			
			leaderboardEntry.ResetValues(userNewRank, score);
			_entries.Add(leaderboardEntry);
			
			SortList();
		}
	}
	
	/*===========================================================================*/
    public void							LoadBoard(LeaderboardCallback onComplete, FailureCallback onError)
	{
		_callback = onComplete;
		// Clearing the timestamp keeps IsValid false until this load completes.
		_lastFetched = -1;
		IPersistenceService persistence = Cytera.Core.ServiceLocator.GetService<IPersistenceService>(true);
		persistence.PopulateLeaderboard(this, OnPopulateComplete, onError);
	}

	/*===========================================================================*/
	public void							ReadFromServer(JSONNode data)
	{
		_entries.Clear();
		// Existing entries are discarded first, so the board holds exactly what this reply lists.
		foreach(JSONNode entry in data["leaders"].AsArray)
		{
			LeaderboardEntry leaderboardEntry = new LeaderboardEntry(entry);
			_entries.Add(leaderboardEntry);
		}//foreach entry in leaders collection
		
		SortList();
	}//ReadFromServer

	/*===========================================================================*/
	protected void						SortList()
	{
		_entries.Sort( delegate(LeaderboardEntry x, LeaderboardEntry y) { return x.Rank.CompareTo(y.Rank); } );
	}

	/*===========================================================================*/
	private void							OnPopulateComplete()
	{
		_lastFetched = NetworkUtils.Instance.ServerTimeSeconds;
		if(_callback != null)
		{
			_callback(this);
		}		
	}

	private LeaderboardCallback _callback = null;
}
