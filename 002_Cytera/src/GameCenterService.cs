/*
 * Forwards each game-services call to one platform object made in the constructor, and logs
 * achievement unlocks first. Platform messages come back through GameCenterCallback. On "login" it
 * sends the user's domain and id to analytics and queues an authorised event. On "logout" it
 * queues an unauthorised one. Any other message only reaches the platform.
 */
using Cytera.Core;

/// <summary>
/// Game services through the device's game-services platform. The platform reports sign-in as "login" and
/// sign-out as "logout" through GameCenterCallback, which raises GameCenterAuthorisedEvent.
/// </summary>
public class GameCenterService : IGameCenterService
{
    private IGameCenterPlatform _platform;

    public GameCenterService()
    {
        _platform = new GameCenterPlatform_amazon();
    }

    public void Init()
    {
        _platform.Init();
    }

    public void SignIn()
    {
        _platform.SignIn();
    }

    public void SignOut()
    {
        _platform.SignOut();
    }

    public void UnlockAchievement(string achievementId)
    {
        GameLog.Log("GameCenterService::UnlockAchievement:" + achievementId, "GAME_CENTER");
        _platform.UnlockAchievement(achievementId);
    }

    public void ShowAchievements()
    {
        _platform.ShowAchievements();
    }

    public void ShowLeaderboard(string leaderboardId)
    {
        _platform.ShowLeaderboard(leaderboardId);
    }

    public bool IsUserAuthenticated()
    {
        return _platform.IsUserAuthenticated();
    }

    public string GetUserId()
    {
        return _platform.GetUserId();
    }

    public string GetUserDomain()
    {
        return _platform.GetUserDomain();
    }

    public string GetExternalNetworkCode()
    {
        return _platform.GetExternalNetworkCode();
    }

    public void GameCenterCallback(string message)
    {
        // The platform handles the message first, so any state it sets from a login is in place
        // before GetUserDomain and GetUserId read it below.
        _platform.GameCenterCallback(message);
        if (message == "login")
        {
            GameAnalytics.LogUserInfo(GetUserDomain(), GetUserId());
            // Queued rather than handled at once, so listeners get it when the event manager works
            // through its queue.
            GameManager.EventManager.QueueEvent(new GameCenterAuthorisedEvent(true));
        }
        else if (message == "logout")
        {
            GameManager.EventManager.QueueEvent(new GameCenterAuthorisedEvent(false));
        }
    }
}
