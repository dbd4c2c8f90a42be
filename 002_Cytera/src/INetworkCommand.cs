using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Cytera.Core;
using Cytera.Networking;
using UnityEngine;

/// <summary>
/// One call to the game server. A command sets _url and _params (plus _json for a POST body) in its
/// constructor; Execute sends a GET (GameGetRequest) when _get is set, else a POST (JSONRequest)
/// whose form carries _params, _json serialised as "json" and, when _signed, its "sig". Status
/// codes the server uses for its own conditions become the matching error events; other failures
/// go to OnError, or without one are retried after a connection test and end as an unrecoverable
/// error.
/// </summary>
public abstract class INetworkCommand
{
    private const int MAX_ATTEMPTS = 3;

    public PersistenceCallback OnSuccess;
    public FailureCallback OnError;

    protected string _url;
    protected bool _get;
    protected bool _signed;
    protected Dictionary<string, string> _params = new Dictionary<string, string>();
    protected Dictionary<string, object> _json = new Dictionary<string, object>();

    private int _attempts;

    public virtual void Execute()
    {
        GameLog.Log("[" + GetType().Name + "] " + _url, GameLog.TagNetworking);
        HTTPRequest request;
        if (_get)
        {
            GameGetRequest getRequest = new GameGetRequest(_url);
            getRequest.Params = _params;
            request = getRequest;
        }
        else
        {
            if (_json.Count > 0)
            {
                string payload = Utils.MiniJSON.Json.Serialize(_json);
                _params["json"] = payload;
                if (_signed)
                {
                    _params["sig"] = Sign(payload);
                }
            }
            request = new JSONRequest(_url, _params);
            // The same auth header and session cookie that GameGetRequest sends.
            string header = Configure.GetString("SSL_AUTH_HEADER", null);
            if (!string.IsNullOrEmpty(header))
            {
                request.Headers.Add("Authorization", header);
            }
            if (NetworkUtils.Instance.HasServerCookie())
            {
                request.Headers.Add("Cookie", NetworkUtils.Instance.ServerCookie);
            }
            request.OnSuccess = StoreCookie;
            request.OnError = StoreCookie;
        }
        request.OnSuccess = HandleSuccess;
        request.OnError = HandleError;
        request.Execute();
    }

    protected abstract void HandleSuccess(HTTPRequest request);

    protected virtual void HandleError(HTTPRequest request)
    {
        string detail = string.Format("[{0}] {1} failed: {2} {3}", GetType().Name, _url, request.StatusCode, request.Error);
        switch (request.StatusCode)
        {
            case NetworkConstants.HTTP_STATUS_UNSUPPORTED_CLIENT:
                GameManager.EventManager.QueueEvent(new UnsupportedClientVersionError(request.Error, detail));
                return;
            case NetworkConstants.HTTP_STATUS_SERVER_CHANGED:
                GameManager.EventManager.QueueEvent(new ForceClientUpdateError(request.Error, detail));
                return;
            case NetworkConstants.HTTP_STATUS_MULTIPLE_DEVICES:
                GameManager.EventManager.QueueEvent(new MultipleDevicesError(request.Error, detail));
                return;
            case NetworkConstants.HTTP_STATUS_SERVER_ON_FIRE:
                GameManager.EventManager.QueueEvent(new ServerOnFireError(request.Error, detail));
                return;
            case NetworkConstants.HTTP_STATUS_FORCE_WORLD_UPDATE:
                // The cached world is dropped so that the next GetWorld downloads it again.
                PlayerPrefs.DeleteKey(GameConstants.PREFS_WORLD_VERSION);
                PlayerPrefs.DeleteKey(GameConstants.PREFS_WORLD_JSON);
                GameManager.EventManager.QueueEvent(new ForceWorldUpdateError(request.Error, detail));
                return;
        }

        if (OnError != null)
        {
            GameLog.Log(detail, GameLog.TagNetworking);
            OnError(request.Error);
        }
        else if (++_attempts < MAX_ATTEMPTS)
        {
            GameLog.Log(detail + ", retrying", GameLog.TagNetworking);
            // Waits behind the no-connection dialog while the server cannot be reached.
            GameManager.ConnectionManager.TestConnection(Execute);
        }
        else
        {
            GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent(request.Error, detail));
        }
    }

    protected void CallSuccess()
    {
        if (OnSuccess != null)
        {
            OnSuccess();
        }
    }

    protected static SimpleJSON.JSONNode ParseResponse(HTTPRequest request)
    {
        return SimpleJSON.JSON.Parse(request.ResponseBody);
    }

    private void StoreCookie(HTTPRequest request)
    {
        if (null != request.wwwInstance && request.wwwInstance.responseHeaders.ContainsKey("SET-COOKIE"))
        {
            NetworkUtils.Instance.SetServerCookie(request.wwwInstance.responseHeaders["SET-COOKIE"]);
        }
    }

    /// <summary>
    /// Hex HMAC-SHA256 of the body, keyed with the session's authorization token.
    /// </summary>
    private static string Sign(string payload)
    {
        using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(NetworkUtils.Instance.AuthorizationToken ?? string.Empty)))
        {
            return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(payload))).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
