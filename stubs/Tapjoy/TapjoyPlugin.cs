// Stand-in for the offers plug-in's TapjoyPlugin: accepts the connection and user id, and shows no offers.
using UnityEngine;

public static class TapjoyPlugin
{
    public static void SetCallbackHandler(string handlerName)
    {
    }

    public static void RequestTapjoyConnect(string appId, string secretKey)
    {
        Debug.Log("[TapjoyPlugin] connect: offers are not available");
    }

    public static void SetUserID(string userId)
    {
    }

    public static void ShowOffers()
    {
        Debug.Log("[TapjoyPlugin] ShowOffers: offers are not available");
    }
}
