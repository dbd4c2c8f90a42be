// Stand-in for the game-services plug-in's AGSAchievementsClient: nobody is signed in, so progress is only logged and no overlay shows.
using UnityEngine;

public static class AGSAchievementsClient
{
    public static void UpdateAchievementProgress(string achievementId, float progress)
    {
        Debug.Log("[AGSAchievementsClient] not signed in, progress not sent: " + achievementId + " " + progress);
    }

    public static void ShowAchievementsOverlay()
    {
        Debug.Log("[AGSAchievementsClient] not signed in, no overlay");
    }
}
