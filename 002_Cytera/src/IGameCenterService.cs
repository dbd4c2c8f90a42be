/// <summary>
/// Game services: sign-in, achievements and leaderboards.
/// </summary>
public interface IGameCenterService
{
    void Init();
    void SignIn();
    void SignOut();
    void UnlockAchievement(string achievementId);
    void ShowAchievements();
    void ShowLeaderboard(string leaderboardId);
    bool IsUserAuthenticated();
    string GetUserId();
    string GetUserDomain();
    string GetExternalNetworkCode();
    /// <summary>
    /// Takes one string message, with the same signature as IGameCenterPlatform.GameCenterCallback,
    /// just as IFacebookService and IReferralStoreService each declare their own string callback.
    /// </summary>
    void GameCenterCallback(string message);
}
