/*
 * Holds the player's PVP state: the enabled flag, shield expiry, rating, season and win/loss
 * counts, current and best league, battle history and queued league messages. LoadData restores
 * this state from save data. ProcessCommandData applies server status; when the history timestamp
 * changes, it clears the history and fetches it again, and events are queued so that notifications
 * and views refresh. Two last-viewed timestamps divide the history into recent entries for the
 * main view and for the drawer, and these feed the notification counts. League instances are
 * created on first request and cached by id. Server times are handled as milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;
using SimpleJSON;
using UnityEngine;

public class PVPManager : ITransactionBatchListener, IPlayerData
{
	// member variables
	bool _enabled = false;
	/// <summary>
	/// Server time, in milliseconds, at which shield protection ends; 0 means no shield.
	/// </summary>
	long _shield = 0;
	long _lastHistoryUpdate = 0;
	/// <summary>
	/// Battles stamped at or after this time count as recent for the main history view;
	/// _lastHistoryDrawerViewed does the same for the drawer.
	/// </summary>
	long _lastHistoryViewed = 0;
	long _lastHistoryDrawerViewed = 0;

	LeagueInstance _currentLeague = null;
	/// <summary>
	/// Cache filled by GetLeague, so each valid league id maps to a single instance.
	/// </summary>
	Dictionary<string, LeagueInstance> _leagues = new Dictionary<string, LeagueInstance>();
	int _elo = 0;
	long _seasonEnd = 0;
	int _seasonWins = 0;
	int _seasonLosses = 0;
	int _defenderWins = 0;
	int _defenderLosses = 0;
	int _attackerWins = 0;
	int _attackerLosses = 0;

	string _bestLeague;
	int _bestPlace;
	int _bestElo;
	int _bestWins;
	List<PVPHistoryOpponent> _history = new List<PVPHistoryOpponent>();
	List<BaseLeagueServerMessage> _messages = new List<BaseLeagueServerMessage>();
	bool _canRename = true;

	// Public Methods
	public void LoadData(JSONNode data)
	{
		_enabled = data["enabled"].AsBool;
		_shield = data["shield"].AsLong;
		_elo = data["elo"].AsInt;
		_seasonWins = data["seasonWins"].AsInt;
		_seasonLosses = data["seasonLosses"].AsInt;
		_defenderWins = data["defenderWins"].AsInt;
		_defenderLosses = data["defenderLosses"].AsInt;
		_attackerWins = data["attackerWins"].AsInt;
		_attackerLosses = data["attackerLosses"].AsInt;
		_lastHistoryUpdate = data["battleHistoryLastTimestamp"].AsLong;
		// Both viewed markers start from the one saved value.
		_lastHistoryDrawerViewed = _lastHistoryViewed = data["battleHistoryLastViewedTimestamp"].AsLong;

		// SetLeague goes through GetLeague, so an empty, not_qualified or unknown id leaves the
		// current league null.
		SetLeague((string) data["league"]);
		SetSeasonEnd(data["seasonEnd"].AsLong);
		SetBests((string)data["bestLeague"], data["bestPlace"].AsInt, data["bestElo"].AsInt, data["bestWins"].AsInt);
	}

	public void LoadHistory(JSONNode data, PVPHistoryType historyType)
	{
		foreach (JSONNode item in data.AsArray)
		{
			PVPHistoryOpponent opponent = PVPOpponentGenerator.GenerateHistoryOpponent(item, historyType);
			_history.Add( opponent );
		}
	}

	public void ProcessCommandData(JSONNode data)
	{
		long lastHistoryUpdate = data["status"]["battleHistoryLastTimestamp"].AsLong;
		// History is cleared and fetched again only when the server timestamp differs; when the
		// fetch completes, HandleHistoryUpdated queues the refresh events.
		if (lastHistoryUpdate != _lastHistoryUpdate)
		{
			_lastHistoryUpdate = lastHistoryUpdate;
			_history.Clear();

			IPersistenceService svc = ServiceLocator.GetService<IPersistenceService>( true );
			svc.GetPVPHistory( this.HandleHistoryUpdated );
		}

		int elo = data["status"]["elo"].AsInt;
		if (elo != _elo)
		{
			_elo = elo;
			GameManager.EventManager.QueueEvent( new PVPRatingUpdatedEvent() );
		}

		// Season counts are overwritten on every call, whereas elo queues a rating event only when
		// its value changes.
		_seasonWins = data["status"]["seasonWins"].AsInt;
		_seasonLosses = data["status"]["seasonLosses"].AsInt;
	}

	private void HandleHistoryUpdated()
	{
		// History was reloaded, refresh the notification counts
		GameManager.EventManager.QueueEvent( new NotifUpdatedEvent() );
		GameManager.EventManager.QueueEvent( new PVPHistoryUpdatedEvent() );
	}
	
	public object AsData()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();

		dictionary["enabled"] = _enabled;
		dictionary["elo"] = _elo;
		dictionary["seasonEnd"] = _seasonEnd;
		dictionary["seasonWins"] = _seasonWins;
		dictionary["seasonLosses"] = _seasonLosses;
		dictionary["attackerWins"] = _attackerWins;
		dictionary["attackerLosses"] = _attackerLosses;
		dictionary["defenderWins"] = _defenderWins;
		dictionary["defenderLosses"] = _defenderLosses;
		dictionary["shield"] = _shield;
		// A missing league is saved as an empty string, which GetLeague turns back into null on
		// load.
		dictionary["league"] = (_currentLeague == null) ? string.Empty : _currentLeague.LeagueId;

		return dictionary;
	}

	
	public object HistoryAsData()
	{
		// history does not get written to save file
		List<object> list = new List<object>();

		return list;
	}

	/// <summary>
	/// Remove the supplied opponent from the local collection only
	/// </summary>
	/// <param name="opponent">Opponent.</param>
	public void ClearHistory(PVPHistoryOpponent opponent)
	{
		if (_history.Contains( opponent ))
		{
			_history.Remove( opponent );
		}
	}

	public List<PVPHistoryOpponent> GetHistory()
	{
		return _history;
	}
	
	public List<PVPHistoryOpponent> GetRecentHistory()
	{
		// The comparison is at-or-after, so an entry stamped exactly at the last view still counts
		// as recent.
		return _history.FindAll( x => x.Timestamp >= _lastHistoryViewed ).ToList();
	}

	public List<PVPHistoryOpponent> GetRecentDrawerHistory()
	{
		return _history.FindAll( x => x.Timestamp >= _lastHistoryDrawerViewed ).ToList();
	}


	// message related methods
	public void QueueServerMessage(BaseLeagueServerMessage message)
	{
		_messages.Add( message );
	}

	public void CheckAndShowMessage(bool showAll = false)
	{
		if (_messages.Count > 0)
		{
			// Messages are shown oldest first; with showAll set, the method calls itself until the
			// queue is empty, showing one dialog per message.
			LeagueHelper.ShowDialogForMessage( _messages[0] );
			_messages.RemoveAt( 0 );

			if (showAll)
			{
				CheckAndShowMessage( true );
			}
		}
	}

	public List<BaseLeagueServerMessage> GetServerMessages()
	{
		return _messages;
	}

	public void ClearServerMessage(BaseLeagueServerMessage message)
	{
		if (_messages.Contains( message ))
		{
			_messages.Remove( message );
		}
	}

	// shield related methods
	public void ClearShields()
	{
		_shield = 0;
	}

	public void ModifyShields(int delta)
	{
		// A negative delta is only logged. Otherwise the shield end is reset, not extended, to the
		// current server time plus delta seconds; for example, a delta of 3600 gives ServerTime +
		// 3,600,000.
		if (delta < 0)
			GameLog.LogError( "[PVPManager] Invalid delta value for ModifyShields: supplied was " + delta );
		else
			_shield = NetworkUtils.Instance.ServerTime + (delta * 1000);
	}





	public void UpdateBattleHistoryLastViewed(long lastViewed)
	{
		_lastHistoryViewed = lastViewed;
		GameManager.EventManager.QueueEvent( new NotifUpdatedEvent() );
	}

	public void UpdateBattleHistoryLastDrawerViewed(long lastViewed)
	{
		_lastHistoryDrawerViewed = lastViewed;
		GameManager.EventManager.QueueEvent( new NotifUpdatedEvent() );
	}

	public long GetLastViewed()
	{
		return _lastHistoryViewed;
	}

	public long GetLastDrawerViewed()
	{
		return _lastHistoryDrawerViewed;
	}


	public bool CanRename()
	{
		return _canRename;
	}

	public bool CanShowHistory()
	{
		return (_enabled && _history.Count > 0);
	}

	public bool IsEnabled()
	{
		return _enabled;
	}

	public void EnablePVP()
	{
		_enabled = true;
	}

	public int RecentHistoryCount()
	{
		return GetRecentHistory().Count();
	}

	public int RecentDrawerHistoryCount()
	{
		return GetRecentDrawerHistory().Count();
	}

	public long GetSeasonEndTime()
	{
		return _seasonEnd;
	}

	public LeagueInstance GetCurrentLeague()
	{
		return _currentLeague;
	}

	public string GetCurrentLeagueId()
	{
		return (_currentLeague == null) ? null : _currentLeague.LeagueId;
	}

	public int GetTrophyCount()
	{
		return _elo;
	}

	public int GetSeasonWins()
	{
		return _seasonWins;
	}

	public int GetSeasonLosses()
	{
		return _seasonLosses;
	}

	public void SetLeague(string leagueId)
	{
		_currentLeague = GetLeague( leagueId );
	}

	public void SetSeasonEnd(long newSeasonEnd)
	{
		_seasonEnd = newSeasonEnd;
	}

	public void SetBests(string bestLeague, int bestPlace, int bestElo, int bestWins)
	{
		_bestLeague = bestLeague;
		_bestPlace = bestPlace;
		_bestElo = bestElo;
		_bestWins = bestWins;
	}

	public LeagueInstance GetLeague(string leagueId)
	{
		// Empty, not_qualified and top_players ids return null without using the cache.
		if (string.IsNullOrEmpty(leagueId) || string.CompareOrdinal(leagueId, "not_qualified") == 0 || string.CompareOrdinal(leagueId, "top_players") == 0)	// "top_players" is not a real league
			return null;

		if (!_leagues.ContainsKey(leagueId))
		{
			LeaguePrototype proto = GameManager.DataManager.GetLeague( leagueId, false );
			// An unknown id is logged and returns null without being cached, so each later call
			// for it checks the prototypes again.
			if (proto == null)
			{
				GameLog.LogError( "[PVPManager] Invalid league passed: " + leagueId );
				return null;
			}
			_leagues.Add( leagueId, new LeagueInstance( proto ) );
		}

		return _leagues[leagueId];
	}

	public LeagueInstance GetTopPlayersLeague()
	{
		return GetLeague( "top_players" );
	}

	public int GetSecondsRemaininginSeason()
	{
		// Milliseconds are converted to seconds by truncating division; for example, 90,500 ms
		// left gives 90. Convert.ToInt32 throws OverflowException if the result falls outside the
		// int range.
		int secondsRemaining = Convert.ToInt32((_seasonEnd - NetworkUtils.Instance.ServerTime)/1000);
		return secondsRemaining;
	}

	public string GetSeasonEndTimeText()
	{
		// The value is clamped to at least 1 second, so a season that has already ended shows 1
		// second rather than a negative time.
		TimeSpan timeSpan = new TimeSpan(0, 0, Mathf.Max(1, GetSecondsRemaininginSeason()));
		// Only the largest unit is shown from one hour up: 2 days 5 hours reads as 2 days. Under
		// an hour, both minutes and seconds are shown, and the minutes are left out when they are
		// zero.
		if (timeSpan.Days > 0)
			return string.Format ("{0}: {1} {2}", GameManager.TextManager.GetTextByKey( "PVP_MAIN_LEAGUE_ENDS", true ), timeSpan.Days, GameManager.TextManager.GetTextByKey( "TIME_DAYS", true ));

		if (timeSpan.Hours > 0)
			return string.Format ("{0}: {1} {2}", GameManager.TextManager.GetTextByKey( "PVP_MAIN_LEAGUE_ENDS", true ), timeSpan.Hours, GameManager.TextManager.GetTextByKey( "TIME_HOURS", true ));

		return string.Format ("{0}: {1} {2}", 
		                              GameManager.TextManager.GetTextByKey( "PVP_MAIN_LEAGUE_ENDS", true ), 
		                              timeSpan.Minutes>0? string.Format("{0} {1} ", timeSpan.Minutes, GameManager.TextManager.GetTextByKey("TIME_MINUTES", true)) : string.Empty, 
		                              (string.Format("{0} {1} ", timeSpan.Seconds, GameManager.TextManager.GetTextByKey("TIME_SECONDS", true)))
		                              );
	}


	public int ELO
	{
		get { return _elo; }
	}

	public string BestLeague
	{
		get	{ return _bestLeague; }
	}

	public int BestPlace
	{
		get	{ return _bestPlace; }
	}

	public int BestELO
	{
		get	{ return _bestElo; }
	}

	public int BestWins
	{
		get	{ return _bestWins; }
	}

	public int ShieldsRemaining()
	{
		if (_shield > NetworkUtils.Instance.ServerTime)
		{
			// Integer division happens before the float cast, so the result is truncated to whole
			// seconds; for example, 2,999 ms left gives 2.
			int remaining = Mathf.FloorToInt((float)((_shield - NetworkUtils.Instance.ServerTime) / 1000L));
			return remaining;
		}

		return 0;
	}
}
