using UnityEngine;
using System.Net;
using Cytera.Networking;
using Cytera.Core;

public class GameGetRequest : GetRequest
{
	/// <summary>
	/// Every GET carries the configured auth header and any stored session cookie, and stores the
	/// cookie the server sends back.
	/// </summary>
	public GameGetRequest(string url) : base(url)
	{
        // capture and store the server cookie
        OnSuccess = ExtractCookies;
        // Cookies are captured on error as well as success, since a failed response can still
        // refresh the session.
        OnError = ExtractCookies;

        // check for and add an authorization header if the project uses it...
        string header = Configure.GetString ("SSL_AUTH_HEADER", null);
        if (!string.IsNullOrEmpty (header))
        {
            Headers.Add (HttpRequestHeader.Authorization, header);
        }

        // and if we have a stored server cookie we should return it
        if (NetworkUtils.Instance.HasServerCookie())
        {
            Headers.Add(HttpRequestHeader.Cookie, NetworkUtils.Instance.ServerCookie);
        }
	}

    protected void ExtractCookies(HTTPRequest request)
    {
        // make sure the response contains a cookie
        if (null != wwwInstance && wwwInstance.responseHeaders.ContainsKey("SET-COOKIE"))
        {
            NetworkUtils.Instance.SetServerCookie(wwwInstance.responseHeaders["SET-COOKIE"]);
        }
    }
}
