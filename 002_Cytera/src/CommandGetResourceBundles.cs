using System.Collections.Generic;
using Cytera.Networking;

/// <summary>
/// Fetches the CDN resource list (an array of {name, url, crc}) and builds the resource tree from
/// it.
/// </summary>
public class CommandGetResourceBundles : INetworkCommand
{
    public CommandGetResourceBundles()
    {
        _get = true;
        _url = NetworkUtils.Instance.GetFullURL(NetworkConstants.API_RESOURCES);
        _params["uid"] = NetworkUtils.Instance.UserId;
    }

    protected override void HandleSuccess(HTTPRequest request)
    {
        SWResourceServiceUtil.SetCDNData(Utils.MiniJSON.Json.Deserialize(request.ResponseBody) as List<object>);
        CallSuccess();
    }
}
