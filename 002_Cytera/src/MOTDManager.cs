using System.Collections.Generic;
using System;
using Cytera.Core;
using Utils.MiniJSON;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Tracks which MOTDs the player has seen and how often each was acted on, both persisted in
/// PlayerPrefs as JSON. Init must run before any MOTD can be shown.
/// </summary>
public class MOTDManager
{
	bool _initialized = false;
	/// <summary>
	/// Maps MOTD id to the UTC tick count at which it was last marked seen.
	/// </summary>
	Dictionary<string, long> _seenList = new Dictionary<string, long>();
	/// <summary>
	/// Maps MOTD id to the number of times the player executed it.
	/// </summary>
	Dictionary<string, int> _actionList = new Dictionary<string, int>();
	
	/// <summary>
	/// Read player prefs and filter out seen MOTDs
	/// </summary>		
	public void Init()
	{
		GameLog.Log("[MOTDManager] MOTD manager initializing", "MOTD");

		// Load the seen list into a dictionary
		string data = PlayerPrefs.GetString( "MOTD_SEEN_DATA");
		if (!string.IsNullOrEmpty(data))
		{
			JSONClass seenList = JSON.Parse(data).AsObject;
			foreach (KeyValuePair<string,JSONNode> item in seenList)
			{
				_seenList[item.Key] = item.Value.AsLong;
			}

			// Check each item in the seen list
			foreach (MOTDPrototype motd in GameManager.DataManager.GetMOTDItems())
			{
				// Called for its side effect: entries whose reshow delay has passed are dropped
				// from the seen list in memory.
				IsMOTDSeen(motd);
			}
		}


		data = PlayerPrefs.GetString( "MOTD_ACTION_DATA" );
		if (!string.IsNullOrEmpty(data))
		{
			JSONClass actionList = JSON.Parse(data).AsObject;
			foreach (KeyValuePair<string, JSONNode> item in actionList)
			{
				_actionList[item.Key] = item.Value.AsInt;
			}
		}

		// If an mission MOTD available queue an event to update the notif
		MOTDInstance nextMOTD = GetNext(MOTDType.Mission);
		// Only a Mission MOTD triggers the notification refresh, matching the "events" count in
		// NotifManager.
		if (nextMOTD != null)
			GameManager.EventManager.QueueEvent(new NotifUpdatedEvent() );

		// Set last so that ShowMOTD refuses to show anything until both lists are loaded.
		_initialized = true;
	}

	/// <summary>
	/// Checks if the supplied motd is valid (cta conditionals)
	/// Called to find the next motd to be shown
	/// </summary>
	/// <returns>the <see cref="MOTDInstance"/></returns>
	/// <param name="motdType">Motd type.</param>
	public MOTDInstance GetNext(MOTDType motdType)
	{
		// Despite the variable name, the enum name is not lowercased, so the match against
		// motdType is case-sensitive.
		string lowerMotdType = motdType.ToString();
		foreach (MOTDPrototype motd in GameManager.DataManager.GetMOTDItems())
		{
			GameLog.Log(string.Format("[MOTDManager] Checking MOTD {0}", motd.id), "MOTD");
			// Returns the first unseen, valid MOTD in DataManager order. The else branch also logs
			// "too soon" when the type simply does not match.
			if (motd.motdType.Contains(lowerMotdType) && !IsMOTDSeen(motd))
			{
				MOTDInstance instance = new MOTDInstance(motd);
				if (instance.IsValid())
				{
					return instance;
				}
				else
				{
					GameLog.Log(string.Format("[MOTDManager] MOTD {0} is not valid", motd.id), "MOTD");
				}
			}
			else
			{
				GameLog.Log(string.Format("[MOTDManager] Too soon to reshow MOTD {0}", motd.id), "MOTD");
			}
		}

		// Null means no MOTD of this type can be shown right now.
		return null;
	}

	/// <summary>
	/// Checks to ensure that we can show the motd. 
	/// </summary>
	/// <returns><c>true</c> if this instance show motd the specified motd; otherwise, <c>false</c>.</returns>
	/// <param name="motd">Motd.</param>
	/// <param name="checkTime">if true; Checks to see if there has been enough time since the last motd to show a new one</param>
	protected bool ShowMOTD(MOTDInstance motd, bool checkTime = true)
	{
		// The order of the checks matters: the level gate, then initialization, then the global
		// interval, and only then is a dialog queued and the MOTD marked seen.
		GameLog.Log("[MOTDManager] Attempting to show an MOTD", "MOTD");

		// Players below minimum level
		if (GameManager.Player.Level <= Configure.GetInt("MOTD_MINIMUM_LEVEL", -1))
		{
			// The comparison is inclusive: with a minimum of 5, a level 5 player still sees
			// nothing. The default of -1 lets every level through.
			return false;
		}

		if (!_initialized)
		{
			return false;
		}

		if (checkTime)
		{
			// Time check
			if (PlayerPrefs.HasKey("MOTD_TIMESTAMP"))
			{
				string timeString = PlayerPrefs.GetString("MOTD_TIMESTAMP");
				// Treat an empty timestamp as the beginning of time
				if( string.IsNullOrEmpty(timeString) )
				{
					// A timestamp of 0 ticks makes the elapsed time huge, so the interval check
					// passes.
					timeString = "0";
				}
				
				// Convert.ToInt64 throws if the stored string is not numeric.
				if( !IsTimeForMOTD( Convert.ToInt64(timeString) ) )
				{
					GameLog.Log("[MOTDManager] Too soon for MOTD; not showing", "MOTD");
					return false;
				}
			}
		}

		if (motd != null)
		{
			AbstractCallToAction cta = motd.GetCTA();

			// The view is reported before the dialog is queued, whichever dialog type gets used.
			GameManager.ReportingManager.CheckSendLogToServer("INFO_THRESHOLD", ServerLogLevel.INFO, new string[] { "MOTD", motd.Id, "Action", "View" } );

			string uniqueId = string.Format("DialogMOTD_{0}", motd.Id);

			if (cta == null)
			{
				MOTDDialogNoCTA dialog = GameManager.DialogManager.QueueDialog<MOTDDialogNoCTA>(uniqueId);
				dialog.SetMOTD(motd);
			}
			else
			{
				MOTDDialogWithCTA dialog = GameManager.DialogManager.QueueDialog<MOTDDialogWithCTA>(uniqueId);
				dialog.SetMOTD(motd, cta);
			}

			// Store the timestamp for this motd
			PlayerPrefs.SetString("MOTD_TIMESTAMP", DateTime.UtcNow.Ticks.ToString());

			// The timestamp and the seen mark are written only when a dialog was actually queued.
			MarkMOTDSeen(motd.Id);

			return true;
		}

		return false;
	}


	public bool ShowMOTD(MOTDType motdType, bool checkTime = true)
	{
		MOTDInstance motd = GetNext(motdType);
		return ShowMOTD(motd, checkTime);
	}

	public void MarkMOTDSeen(string motdId)
	{
		// Stored in DateTime ticks (100 ns units), not seconds. CanReshow compares against these
		// same units.
		_seenList[motdId] = DateTime.UtcNow.Ticks;

		// The whole seen list is rewritten on every mark. Entries removed by IsMOTDSeen are
		// dropped from the saved data only at this point.
		string data = Json.Serialize( _seenList );
		
		GameLog.Log(string.Format("MOTD {0} was marked seen", motdId), "MOTD");


		PlayerPrefs.SetString( "MOTD_SEEN_DATA", data );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Has a side effect: a seen entry whose reshow delay has elapsed is removed, so the MOTD
	/// counts as unseen from then on.
	/// </summary>
	public bool IsMOTDSeen(MOTDPrototype motd)
	{
		bool seenBefore = _seenList.ContainsKey(motd.id);
		if (seenBefore)
		{
			long timestamp = _seenList[motd.id];
			if (CanReshow(timestamp, motd.reshowSecs))
			{
				// Remove this item, we can reshow it
				_seenList.Remove(motd.id);
				seenBefore = false;	// we can show it again.
			}
		}

		return seenBefore;
	}

	/// <summary>
	/// Returns number of times MOTD has been executed by player
	/// </summary>
	/// <param name="motdId"></param>
	/// <returns></returns>
	public int NumberOfTimesExecuted(string motdId)
	{
		if (_actionList.ContainsKey(motdId))
		{
			return _actionList[motdId];
		}

		return 0;
	}

	/// <summary>
	/// Increments the per-id counter, starting at 1, and saves it to PlayerPrefs right away.
	/// </summary>
	public void ExecutedMOTD(string motdId)
	{
		// Update the action list
		if (_actionList.ContainsKey(motdId))
		{
			_actionList[motdId] = _actionList[motdId] + 1;
		}
		else
		{
			_actionList[motdId] = 1;
		}

		String data = Json.Serialize(_actionList);

		PlayerPrefs.SetString("MOTD_ACTION_DATA", data);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Indicates whether MOTD can be reshown based on the supplied timestamp.
	/// </summary>
	/// <returns><c>true</c> if this instance can reshow the MOTD; otherwise, <c>false</c>.</returns>
	/// <param name="timestamp">Timestamp.</param>
	public bool CanReshow(long timestamp, long reshowSecs)
	{
		return HasTimestampExpired(timestamp, reshowSecs);
	}

	public bool IsTimeForMOTD(long timestamp)
	{
		return HasTimestampExpired(timestamp, GameManager.DataManager.GetPropAsLong("MOTDIntervalSecs", true));
	}

	/// <summary>
	/// The timestamp is in UTC ticks and the threshold in seconds. For example, 600 s equals
	/// 6,000,000,000 ticks. A timestamp in the future gives a negative elapsed time, so the check
	/// fails.
	/// </summary>
	private bool HasTimestampExpired(long timestamp, long thresholdSecs)
	{
		long currentTicks = DateTime.UtcNow.Ticks;

		TimeSpan elapsed = TimeSpan.FromTicks(currentTicks - timestamp);
		return elapsed.TotalSeconds >= thresholdSecs;
	}
}
