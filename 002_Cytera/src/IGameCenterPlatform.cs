/// <summary>
/// The native game services bridge that GameCenterService drives.
/// </summary>
public interface IGameCenterPlatform
{
    void Init();
    void SignIn();
    void SignOut();
    bool IsUserAuthenticated();
    string GetUserId();
    string GetUserDomain();
    string GetExternalNetworkCode();
    void UnlockAchievement(string achievementId);
    void ShowAchievements();
    void ShowLeaderboard(string leaderboardId);
    void GameCenterCallback(string message);
}
