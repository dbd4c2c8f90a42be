/*
 * GameCircle implementation of IGameCenterPlatform. Construction instantiates the GameCircle
 * manager prefab under the services node and subscribes to service ready and not-ready events;
 * whichever fires first unsubscribes both. When the service is ready and a player is signed in, or
 * when Init's sign-in handler fires, the authenticated flag is set and the local player is
 * requested. A received player is stored and "login" is sent to IGameCenterService, and signing
 * out sends "logout". Achievement and leaderboard calls do nothing unless the flag is set.
 */
using UnityEngine;
using Cytera.Core;

public class GameCenterPlatform_amazon : IGameCenterPlatform
{
    private const string USER_DOMAIN = "gca";

    private const string EXTERNAL_NETWORK_CODE = "gamecircle";

    /// <summary>
    /// Returned by GetUserId until a player is received, and again after PlayerFailed.
    /// </summary>
    private const string USER_ID = "_none_";

    /// <summary>
    /// Written only by OnSignedInStateChanged.
    /// </summary>
    private bool _userAuthenticated = false;
    private AGSPlayer _player;

    public GameCenterPlatform_amazon()
    {
        GameLog.Log("GameCenterPlatform_amazon", "GAME_CENTER");
        AddGameCircleManager();

        SubscribeToGameCircleInitializationEvents();
    }

    /// <summary>
    /// Official method:
    /// 1. It checks if current platform is supported;
    /// 2. It automatically checks and triggers the sync to the latest cloud data event if there is any;
    /// </summary>
    public void Init()
    {
        // Besides initializing the client, this wires the sign-in change and player-failure
        // handlers; ServiceReadyHandler can also reach OnSignedInStateChanged directly.
        AGSClient.Init(true, true, true);
        AGSPlayerClient.OnSignedInStateChangedEvent += OnSignedInStateChanged;
        AGSPlayerClient.PlayerFailedEvent += PlayerFailed;
    }

    /// <summary>
    /// Official method to start sign in
    /// Method: https://developer.amazon.com/public/apis/engage/game-circle/docs/unity-plugin#ShowSignInPage
    /// </summary>
    public void SignIn()
    {
        AGSClient.ShowSignInPage();
    }

    public void SignOut()
    {
    }

    public bool IsUserAuthenticated()
    {
        // Logs service readiness, but the result depends only on the stored flag.
        GameLog.Log("IsUserAuthenticated_amazon:" + AGSClient.IsServiceReady() + " _userAuthenticated:" + _userAuthenticated, "GAME_CENTER");
        return _userAuthenticated;
    }

    public string GetUserId()
    {
        string userId = USER_ID;
        if (_player != null)
        {
            userId = _player.playerId;
        }
        GameLog.Log("GetUserId_amazon:" + userId, "GAME_CENTER");
        return userId;
    }

    public string GetUserDomain()
    {
        return USER_DOMAIN;
    }

    public string GetExternalNetworkCode()
    {
        return EXTERNAL_NETWORK_CODE;
    }

    public void UnlockAchievement(string achievementId)
    {
        if (IsUserAuthenticated())
        {
            // Reports a progress value of 100 for the given id.
            AGSAchievementsClient.UpdateAchievementProgress(achievementId, 100f);
        }
    }
    
    public void AddScoreToLeaderboard(int score, string leaderboardId)
    {
        if (IsUserAuthenticated())
        {
            AGSLeaderboardsClient.SubmitScore(leaderboardId, score);
        }     
    }
    
    public void ShowAchievements()
    {
        if (IsUserAuthenticated())
        {
            AGSAchievementsClient.ShowAchievementsOverlay();
        }     
    }
    
    public void ShowLeaderboard(string leaderboardId)
    {
        if (IsUserAuthenticated())
        {
            AGSLeaderboardsClient.ShowLeaderboardsOverlay();
        }     
    }

    public void GameCenterCallback(string message)
    {
        GameLog.Log("GameCenterCallback_amazon:" + message, "GAME_CENTER");
    }

    //------------------------------------------------------------------------------------------------
    
    /// <summary>
    /// Utility function to instantiate all related GameObjects and components by using prefabParent.
    /// </summary>
    private void AddGameCircleManager()
    {
        // Needs a prefab named AmazonGameCircleManager under Resources; if Resources.Load finds
        // nothing, Instantiate throws. The instance is parented under ServicesNode and marked
        // DontDestroyOnLoad.
        GameObject prefabParent = (GameObject) GameObject.Instantiate(Resources.Load("AmazonGameCircleManager"));
        GameLog.Log("[AmazonGameCircleManager] Initializing:" + prefabParent.name, "DEFAULT");
        prefabParent.transform.parent = GameManager.ServicesNode.transform;

        GameObject.DontDestroyOnLoad(prefabParent);
    }

    #region Log in/out etc.

    private void SubscribeToPlayerEvents()
    {
        AGSPlayerClient.PlayerReceivedEvent += PlayerReceived;
        AGSPlayerClient.PlayerFailedEvent += PlayerFailed;
    }

    private void UnsubscribeFromPlayerEvents()
    {
        AGSPlayerClient.PlayerReceivedEvent -= PlayerReceived;
        AGSPlayerClient.PlayerFailedEvent -= PlayerFailed;
    }

    private void SubscribeToGameCircleInitializationEvents()
    {
        AGSClient.ServiceReadyEvent += ServiceReadyHandler;
        AGSClient.ServiceNotReadyEvent += ServiceNotReadyHandler;
    }

    private void UnsubscribeFromGameCircleInitializationEvents()
    {
        AGSClient.ServiceReadyEvent -= ServiceReadyHandler;
        AGSClient.ServiceNotReadyEvent -= ServiceNotReadyHandler;
    }

    /// <summary>
    ///  Reason why not ready, example: the player confirmed that he intended to cancel/log out, 
    ///     but GameCircle service still couldn't be accessed.
    /// </summary>
    private void ServiceNotReadyHandler(string error)
    {
        GameLog.Log("GameCenterPlatform_amazon - ServiceNotReadyHandler:" + error, "GAME_CENTER");
        // Both init handlers are removed, so they run at most once and nothing here retries.
        UnsubscribeFromGameCircleInitializationEvents();
    }

    /// <summary>
    ///  It indicates that GameCircle is available, so the player may sign in or already signed in.
    /// </summary>
    private void ServiceReadyHandler()
    {
        GameLog.Log("GameCenterPlatform_amazon - ServiceReadyHandler", "GAME_CENTER");

        UnsubscribeFromGameCircleInitializationEvents();

        // A player who is already signed in when the service becomes ready goes through the same
        // path that a sign-in change would.
        if (AGSPlayerClient.IsSignedIn())
        {
            OnSignedInStateChanged(true);
        }
    }

    private void PlayerReceived(AGSPlayer player)
    {
        GameLog.Log("GameCenterPlatform_amazon - PlayerReceived:" + player.playerId, "GAME_CENTER");
        _player = player;
        // Player handlers act once per request: they are removed after the first result and
        // subscribed again on each sign-in.
        UnsubscribeFromPlayerEvents();
        ServiceLocator.GetService<IGameCenterService>(false).GameCenterCallback("login");
    }

    private void PlayerFailed(string errorMessage)
    {
        GameLog.Log("GameCenterPlatform_amazon - PlayerFailed:" + errorMessage, "GAME_CENTER");
        // Clearing the player makes GetUserId fall back to "_none_".
        _player = null;
        UnsubscribeFromPlayerEvents();
    }

    private void OnSignedInStateChanged(bool isSignedIn)
    {
        GameLog.Log("GameCenterPlatform_amazon - OnSignedInStateChanged:" + isSignedIn, "GAME_CENTER");
        _userAuthenticated = isSignedIn;
        if (_userAuthenticated)
        {
            SubscribeToPlayerEvents();
            // The answer arrives through PlayerReceived or PlayerFailed, which are subscribed just
            // before the request.
            AGSPlayerClient.RequestLocalPlayer();
        }
        else
        {
            ServiceLocator.GetService<IGameCenterService>(false).GameCenterCallback("logout");
        }
    }

    #endregion
}
