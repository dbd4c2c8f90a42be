/// <summary>
/// Game services: sign-in, achievements and leaderboards.
/// </summary>
public interface IGameCenterService
{
    void Init();
    void SignIn();
    void SignOut();
    void UnlockAchievement(string achievementId);
    void AddScoreToLeaderboard(int score, string leaderboardId);
    void ShowAchievements();
    void ShowLeaderboard(string leaderboardId);
    bool IsUserAuthenticated();
    string GetUserId();
    string GetUserDomain();
    string GetExternalNetworkCode();
    void GameCenterCallback(string message);
}
