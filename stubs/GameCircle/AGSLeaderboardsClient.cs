// Stand-in for the game-services plug-in's AGSLeaderboardsClient: nobody is signed in, so scores are only logged and no overlay shows.
using UnityEngine;

public static class AGSLeaderboardsClient
{
    public static void SubmitScore(string leaderboardId, long score)
    {
        Debug.Log("[AGSLeaderboardsClient] not signed in, score not sent: " + leaderboardId + " " + score);
    }

    public static void ShowLeaderboardsOverlay()
    {
        Debug.Log("[AGSLeaderboardsClient] not signed in, no overlay");
    }
}
