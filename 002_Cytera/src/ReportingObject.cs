using UnityEngine;
using Cytera.Core;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// One server log record: level, time and a message of comma-separated key=value fields built in
/// ProcessMessage.
/// </summary>
public class ReportingObject
{
	//--
	// public vars
	//--

	public ServerLogLevel Level;
	public string Message;
	public long Timestamp;

	//--
	// private vars
	//--

	private string[] _keyValuePairs;

	/// If we don't have a hard timestamp at creation time, we can capture some offset and attempt
	/// to fix it when the server connects and we know the current time. Zero if not needed.
	private long _timestampOffset;

	//--
	// ctors, process, and converters
	//--

	public ReportingObject(ServerLogLevel level, string[] kvp, long ts = 0)
	{
		Level = level;
		_keyValuePairs = kvp;

		// we can send it immediately
		if (ts > 0)
		{
			Timestamp = ts;
		}
		else
		{
			// see if we have a server time we can use
			if (NetworkUtils.Instance.ServerTimeActive == true)
			{
				Timestamp = NetworkUtils.Instance.ServerTime;
			}
			// otherwise track local offset
			else
			{
				// Without server time, store the negative milliseconds since startup, e.g. 12.3456
				// s gives -12345. A negative value marks the timestamp for adjustment later.
				_timestampOffset = -Mathf.FloorToInt(1000 * Time.realtimeSinceStartup);
			}
		}
	}

	/// <summary>
	/// Builds Message and fixes up a pending timestamp. Call this before AsData or AsString, or
	/// Message is still null.
	/// </summary>
	public void ProcessMessage()
	{
		// adjust timestamp, not sure logic. Time.realtimeSinceStartup starting at zero
		if (_timestampOffset < 0 && NetworkUtils.Instance.ServerTimeActive)
		{
			// Clearing the offset afterwards means the adjustment is applied at most once.
			Timestamp = NetworkUtils.Instance.ServerTime - (Mathf.FloorToInt(1000 * Time.realtimeSinceStartup) + _timestampOffset);
			_timestampOffset = 0;
		}
		
		// build message
		var sb = new System.Text.StringBuilder();
		sb.AppendFormat("platform={0}", DeviceProfileManager.GetDeviceType());
		sb.AppendFormat(", client={0}", ServiceLocator.GetService<IPlatformService>(true).GetVersion());
		sb.AppendFormat(", build={0}", ServiceLocator.GetService<IPlatformService>(true).GetBuildVersion());
		sb.AppendFormat(", world={0}", NetworkUtils.Instance.WorldVersion);
		sb.AppendFormat(", uid={0}", NetworkUtils.Instance.UserId);
		var i = 0;
		// Pairs are read two at a time, and a trailing key with no value is dropped. For example,
		// {"a","b","c"} adds only ", a=b".
		while (i + 1 < _keyValuePairs.Length)
		{
			var key = _keyValuePairs[i++];
			var val = _keyValuePairs[i++];
			// Commas become underscores so a value cannot break the comma-separated field list.
			// Null keys and values are written as "null".
			sb.AppendFormat(", {0}={1}", key != null ? key.Replace(',','_') : "null", val != null ? val.Replace(',','_') : "null");
		}
		Message = sb.ToString();

		// local log
		GameLog.Log(AsString(), "SYSTEM");
	}
	
	/// <summary>
	/// Returns a dictionary with level, message and time entries.
	/// </summary>
	public object AsData()
	{
		var toReturn = new Dictionary<string, object>();
		toReturn.Add("level", Level.ToString());
		toReturn.Add("message", Message);
		toReturn.Add("time", Timestamp);
		return toReturn;
	}

	public string AsString()
	{
		return string.Format("[ServerLog] [{0}] {1} {2}", Level.ToString(), Timestamp, Message);
	}
}
