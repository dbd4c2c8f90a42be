using System.Collections.Generic;
using UnityEngine;
using Cytera.Core;
using Cytera.Networking.Utilities;
using SimpleJSON;

/// <summary>
/// The offline game: the world comes from the Resources folder and the player's data is kept in
/// PlayerPrefs, saved after each transaction batch and on suspend unless SUPRESS_SAVE is set. Saved
/// data is used again only while its version matches PLAYER_DATA_VERSION; otherwise the player
/// starts from the local player JSON. Server-only features answer as failed or empty.
/// </summary>
public class LocalPersistenceService : IPersistenceService
{
    private const string WORLD_JSON_FILE = "GameData/worldJson";

    public override void Authenticate(PersistenceCallback onComplete)
    {
        onComplete();
    }

    public override void RegisterUser(PersistenceCallback onComplete)
    {
        NetworkUtils.Instance.UserExists = true;
        onComplete();
    }

    public override void StartGame(PersistenceCallback onComplete)
    {
        string saved = PlayerPrefs.GetString(GameConstants.PREFS_PLAYER_JSON, null);
        if (!string.IsNullOrEmpty(saved) && NetworkUtils.Instance.GetPlayerData() == null)
        {
            Dictionary<string, object> savedData = Utils.MiniJSON.Json.Deserialize(saved) as Dictionary<string, object>;
            string savedVersion = savedData == null ? null : savedData["version"] as string;
            if (savedData != null && savedVersion == Configure.GetString(ConfigConstants.PLAYER_DATA_VERSION))
            {
                GameLog.Log("[LocalPersistenceService] Continuing the saved game", "SYSTEM");
                NetworkUtils.Instance.SetPlayerData(JSON.Parse(saved), false);
            }
        }
        NetworkUtils.Instance.GameStarted = true;
        onComplete();
    }

    public override void GetWorld(PersistenceCallback onComplete)
    {
        TextAsset world = (TextAsset)Resources.Load(WORLD_JSON_FILE, typeof(TextAsset));
        if (world == null)
        {
            GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("No world data", "Cannot load world file: " + WORLD_JSON_FILE));
            return;
        }
        PlayerPrefs.SetString(GameConstants.PREFS_WORLD_JSON, world.text);
        onComplete();
    }

    public override void LinkExternalNetwork(SuccessCallback onSuccess, FailureCallback onError, string key, string value)
    {
        if (onError != null)
        {
            onError("No external networks offline");
        }
    }

    public override void UnlinkExternalNetwork(SuccessCallback onSuccess, FailureCallback onError, string key, string value)
    {
        if (onError != null)
        {
            onError("No external networks offline");
        }
    }

    public override void PauseSuspend()
    {
        SavePlayer();
    }

    public override void PauseResume()
    {
    }

    public override void SendClientLogging(List<BaseReportingObject> reportObjects, bool testConnection = true)
    {
        // There is no server to send the reports to; they are dropped as in networked mode with
        // LOGGING_MODE off.
    }

    public override void GetPVPHistory(PersistenceCallback onComplete)
    {
        // Offline the history lives only in the player's data, so there is nothing to fetch.
        onComplete();
    }

    public override void RenameUser(string newName, PersistenceCallback onComplete, FailureCallback onError)
    {
        NetworkUtils.Instance.UserName = newName;
        NetworkUtils.Instance.CanRenameUser = false;
        onComplete();
    }

    public override void PopulateLeaderboard(LeaderboardInstance leaderboard, PersistenceCallback onComplete, FailureCallback onError)
    {
        onError("Leaderboards are not available offline");
    }

    /// <summary>
    /// The transactions have already changed the player on the client, so the batch only needs
    /// saving.
    /// </summary>
    public override void ProcessTransactions(List<IPlayerTransaction> trans, bool retry, PersistenceCallback onSuccess, FailureCallback onError)
    {
        SavePlayer();
        onSuccess();
    }

    // Offline no server data comes back with a batch, so there is nothing to hand the listeners.
    public override void ClearTransactionListeners()
    {
    }

    public override void RegisterTransactionListener(ITransactionBatchListener listener)
    {
    }

    public override void RemoveTransactionListener(ITransactionBatchListener listener)
    {
    }

    private void SavePlayer()
    {
        if (Configure.GetBool(ConfigConstants.SUPRESS_SAVE, false) || GameManager.Player == null || !GameManager.Player.Initialized)
        {
            return;
        }
        PlayerPrefs.SetString(GameConstants.PREFS_PLAYER_JSON, Utils.MiniJSON.Json.Serialize(GameManager.Player.AsData()));
        PlayerPrefs.Save();
    }
}
