/*
 * Builds a server log entry. The constructor stamps the level and the UTC time. ProcessMessage
 * later assembles a comma-separated key=value message from device, client and build info plus the
 * caller's pairs, then logs it through AsString. AsData exposes the same three fields as a
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cytera.Core;

public abstract class BaseReportingObject
{
    public ServerLogLevel Level;
    public string Message;
    public long Timestamp;

    public abstract void ProcessMessage();

    public object AsData()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        result.Add("level", Level.ToString());
        result.Add("message", Message);
        result.Add("time", Timestamp);
        return result;
    }

    public string AsString()
    {
        return string.Format("[ServerLog] [{0}] {1} {2}", Level.ToString(), Timestamp, Message);
    }
}

public class LimitedReportingObject : BaseReportingObject
{
    private string[] _keyValuePairs;
    private long _timestampOffset;

    public LimitedReportingObject(ServerLogLevel level, params string[] kvp)
    {
        Level = level;

        // Milliseconds since the Unix epoch in UTC, fixed at construction rather than when
        // ProcessMessage runs.
        TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
        Timestamp = (long)t.TotalMilliseconds;
        _keyValuePairs = kvp;
    }

    public override void ProcessMessage()
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendFormat("platform=\"{0}\"", DeviceProfileManager.GetDeviceType());
        sb.AppendFormat(", client=\"{0}\"", ServiceLocator.GetService<IPlatformService>().GetVersion());
        sb.AppendFormat(", build=\"{0}\"", ServiceLocator.GetService<IPlatformService>().GetBuildVersion());
        // Reads the pairs two at a time; an odd trailing key has no value and is skipped, e.g.
        // {"a","1","b"} yields only a=1.
        for (int i = 0; i + 1 < _keyValuePairs.Length; i += 2)
        {
            string key = _keyValuePairs[i];
            string value = _keyValuePairs[i + 1];
            // Commas become underscores so a key or value cannot split the comma-separated list;
            // nulls print as the word null.
            sb.AppendFormat(", {0}={1}", key == null ? "null" : key.Replace(',', '_'), value == null ? "null" : value.Replace(',', '_'));
        }

        Message = sb.ToString();
        GameLog.Log(AsString(), "SYSTEM");
    }
}
