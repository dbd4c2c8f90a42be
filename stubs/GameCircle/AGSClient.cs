// Stand-in for the game-services plug-in's AGSClient: the service is not available here, so it never becomes ready and no one signs in.
using System;
using UnityEngine;

public static class AGSClient
{
    public static event Action ServiceReadyEvent;
    public static event Action<string> ServiceNotReadyEvent;

    /// <summary>
    /// Answers at once that the service is not ready.
    /// </summary>
    public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
    {
        Debug.Log("[AGSClient] Init: game services are not available");
        if (ServiceNotReadyEvent != null)
        {
            ServiceNotReadyEvent("game services are not available");
        }
    }

    public static bool IsServiceReady()
    {
        return false;
    }

    public static void ShowSignInPage()
    {
        Debug.Log("[AGSClient] ShowSignInPage: game services are not available");
    }
}
