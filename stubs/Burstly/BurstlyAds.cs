// Stand-in for the ads plug-in's BurstlyAds: accepts placements and show requests, and shows no ad.
using UnityEngine;

public static class BurstlyAds
{
    public static void createInterstitialPlacement(string placementName, string appId, string zoneId)
    {
        Debug.Log("[BurstlyAds] placement " + placementName);
    }

    public static void createBannerPlacement(string placementName, string appId, string zoneId, float originX, float originY, float width, float height)
    {
        Debug.Log("[BurstlyAds] placement " + placementName);
    }

    public static void showAd(string placementName)
    {
        Debug.Log("[BurstlyAds] no ad shown for " + placementName);
    }

    /// <summary>
    /// Empty, like removeBannerFromView below, so no banner ever appears here, unlike the plug-in.
    /// </summary>
    public static void addBannerToView(string placementName)
    {
    }

    public static void removeBannerFromView(string placementName)
    {
    }

    public static void setCallbackGameObjectName(string gameObjectName)
    {
    }

    public static void setTargettingParameters(string placementName, string parameters)
    {
    }
}
