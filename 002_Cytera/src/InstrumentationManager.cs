/*
 * Times named operations, keeping one Stopwatch per key in a dictionary. StartTimer creates and
 * starts a watch. StopTimer stops it, logs the elapsed milliseconds and removes it.
 * StopAndReportTimer also sends that time to the server log. A key must be started before it is
 * stopped, and stopping an unknown or already stopped key gives 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Cytera.Core;

public class InstrumentationManager
{
	public const string TYPE_GAME_LOAD = "GAME_LOAD";
	public const string TYPE_MISSION_LOAD = "MISSION_LOAD";
	public const string TYPE_MISSION_PLAY = "MISSION_PLAY";
	public const string GAME_INIT = "GAME_INIT";
	public const string GAME_RESTART = "GAME_RESTART";
	public const string MERGE_EXPERIMENTS = "MERGE_EXPERIMENTS";
	public const string PARSE_WORLD_DATA = "PARSE_WORLD";

	Dictionary<string,Stopwatch> _watches = new Dictionary<string, Stopwatch>();

	public InstrumentationManager()
	{

	}

	public void StartTimer(string key)
	{
		// Starting a key that is already running replaces its watch, so timing restarts from zero.
		_watches[key] = new Stopwatch();
		_watches[key].Start();
	}

	public float StopTimer(string key)
	{
		if (_watches.ContainsKey(key))
		{
			_watches[key].Stop();
			float time = (float)_watches[key].ElapsedMilliseconds;
			GameLog.Log(string.Format("[Instrumentation] Time to {0}: {1} ms",key,time), "INSTRUMENTATION");
			// Removing the watch means a second StopTimer on the same key returns 0 without
			// logging.
			ClearTimer(key);
			return time;
		}
		return 0;
	}

	public float StopAndReportTimer(string key, string reportTypeKey, string logType, string logKey)
	{
		// A key that was never started is still reported, with "ms" sent as "0".
		float time = StopTimer(key);
		GameManager.ReportingManager.CheckSendLogToServer(reportTypeKey, ServerLogLevel.TRACE, 
			"timer_type", logType, 
			"time_key", logKey,
			"ms", ""+time);
		return time;
	}

	public void ClearTimer(string key)
	{
		if (_watches.ContainsKey(key))
		{
			_watches[key] = null;
			_watches.Remove(key);
		}
	}
}
