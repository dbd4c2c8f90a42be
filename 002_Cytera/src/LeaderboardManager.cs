/*
 * Caches one leaderboard per league id. A cached board that is still valid goes straight to the
 * callback, an invalid one is reloaded, and a missing one is created and loaded. Any PVP rating
 * update empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

/**
* Manager to house  all of the functionality for the NG Leaderboard system.
*/
public class LeaderboardManager
{
    List<LeaderboardInstance> _boards = new List<LeaderboardInstance>();

    public LeaderboardManager() { }

    public void Initialize()
    {
        GameManager.AddListener<PVPRatingUpdatedEvent>(HandleRatingUpdated);
    }

    public void GetLeaderboard(string leagueId, LeaderboardCallback onComplete, FailureCallback onError)
    {
        LeaderboardInstance board = _boards.Find(obj => obj.LeagueId.CompareTo(leagueId) == 0);
        if (board != null)
        {
            if (board.IsValid())
            {
                onComplete.Invoke(board); 
            }
            else
            {
                board.LoadBoard(onComplete, onError);
            }
        }
        else
        {
            LeaderboardInstance newBoard = new LeaderboardInstance(leagueId);
            newBoard.LoadBoard(onComplete, onError);
            // The board is cached as soon as its load starts, so a later request for the same
            // league finds it and does not create a second one.
            _boards.Add(newBoard);
        }
    }

    private bool HandleRatingUpdated(Cytera.Core.BaseEvent evt)
    {
        _boards.Clear();
        return false;
    }
}
