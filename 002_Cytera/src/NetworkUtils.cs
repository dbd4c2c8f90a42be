using System;
using System.Collections.Generic;
using Cytera.Core;
using SimpleJSON;

/// <summary>
/// The client's session with the game server: who the player is, the server's clock, the session
/// cookie and the player data received at game start until the Player has processed it. Offline,
/// the server clock is the device clock.
/// </summary>
public class NetworkUtils
{
    private static NetworkUtils _instance;
    private static readonly long _startUpTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds
        - (long)(UnityEngine.Time.realtimeSinceStartup * 1000.0);

    public static NetworkUtils Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetworkUtils();
            }
            return _instance;
        }
    }

    public string UserId;
    public string UserName;
    public string ClientVersion;
    public string WorldVersion;
    public string ResourceBundleID;
    public string DeviceToken;
    public string ExperimentVariant = "_none_";
    public bool UserExists;
    public bool GameStarted;
    public bool CanRenameUser;
    public bool everSpentMoney;
    public bool tapjoyEverUsed;

    /// <summary>
    /// Milliseconds since 1970 when the player first played; the session start until the server
    /// says otherwise.
    /// </summary>
    public long InstallTime;

    private string _authorizationToken;
    private string _serverCookie;
    private bool _serverTimeActive;
    private long _serverTimeOffset;
    private readonly long _clientStartTime;
    private JSONNode _playerData;

    private NetworkUtils()
    {
        _clientStartTime = LocalTime();
        InstallTime = _clientStartTime;
    }

    /// <summary>
    /// The token that signs this device in. A preset may give one under AUTHORIZATION_TOKEN
    /// ("_none_" skips authentication); otherwise it is kept in the platform's safe storage.
    /// </summary>
    public string AuthorizationToken
    {
        get
        {
            if (_authorizationToken == null)
            {
                _authorizationToken = Configure.GetString(ConfigConstants.AUTHORIZATION_TOKEN, null)
                    ?? ServiceLocator.GetService<IPlatformService>(false).GetFromSafe(AuthorizationTokenKey());
            }
            return _authorizationToken;
        }
        set
        {
            _authorizationToken = value;
            ServiceLocator.GetService<IPlatformService>(false).SetToSafe(AuthorizationTokenKey(), value);
        }
    }

    /// <summary>
    /// The safe storage key of the token; each device suffix has its own.
    /// </summary>
    public string AuthorizationTokenKey()
    {
        return ConfigConstants.AUTHORIZATION_TOKEN + Configure.GetString(ConfigConstants.DEVICE_SUFFIX, string.Empty);
    }

    public string GetFullURL(string apiPath)
    {
        return Configure.GetString(ConfigConstants.SERVER_ADDRESS, string.Empty) + Configure.GetString(ConfigConstants.API_PREFIX, string.Empty) + apiPath;
    }

    // -------------------------------------------
    // Server time

    /// <summary>
    /// True once the server has told its time.
    /// </summary>
    public bool ServerTimeActive
    {
        get { return _serverTimeActive; }
    }

    /// <summary>
    /// Server time in milliseconds since 1970.
    /// </summary>
    public long ServerTime
    {
        get { return LocalTime() + _serverTimeOffset; }
    }

    public long ServerTimeSeconds
    {
        get { return ServerTime / 1000; }
    }

    /// <summary>
    /// The session start in server time, in milliseconds.
    /// </summary>
    public long ClientStartTime
    {
        get { return _clientStartTime + _serverTimeOffset; }
    }

    public void SetServerTime(long serverTime)
    {
        _serverTimeOffset = serverTime - LocalTime();
        _serverTimeActive = true;
    }

    /// <summary>
    /// The device clock: its time at start-up, run on by the engine's real time since, so it moves with the frames.
    /// </summary>
    private static long LocalTime()
    {
        return _startUpTime + (long)(UnityEngine.Time.realtimeSinceStartup * 1000.0);
    }

    // -------------------------------------------
    // Session cookie

    public string ServerCookie
    {
        get { return _serverCookie; }
    }

    public bool HasServerCookie()
    {
        return !string.IsNullOrEmpty(_serverCookie);
    }

    public void SetServerCookie(string cookie)
    {
        _serverCookie = cookie;
    }

    public void ClearServerCookie()
    {
        _serverCookie = null;
    }

    /// <summary>
    /// The status code of a response from its status line ("HTTP/1.1 404 Not Found"), or
    /// defaultCode when the headers have none.
    /// </summary>
    public static int FindStatusCode(Dictionary<string, string> headers, int defaultCode)
    {
        string statusLine;
        if (headers == null || !headers.TryGetValue("STATUS", out statusLine) || string.IsNullOrEmpty(statusLine))
        {
            return defaultCode;
        }
        string[] parts = statusLine.Split(' ');
        return parts.Length > 1 ? int.Parse(parts[1]) : defaultCode;
    }

    // -------------------------------------------
    // Player data

    /// <summary>
    /// Holds the player data until Player.ProcessData has read it; fromLocalFile marks data read
    /// from the local player JSON rather than received from the server.
    /// </summary>
    public void SetPlayerData(JSONNode data, bool fromLocalFile)
    {
        _playerData = data;
        if (fromLocalFile)
        {
            GameLog.Log("[NetworkUtils] Player data taken from a local file", "SYSTEM");
        }
    }

    public JSONNode GetPlayerData()
    {
        return _playerData;
    }

    public void ClearPlayerData()
    {
        _playerData = null;
    }
}
