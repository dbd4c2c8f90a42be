using System.Collections.Generic;
using Cytera.Networking.Utilities;

/// <summary>
/// Where the player's game lives: NetworkedPersistenceService talks to the game server,
/// LocalPersistenceService keeps the game on the device.
/// </summary>
public abstract class IPersistenceService
{
    public abstract void Authenticate(PersistenceCallback onComplete);
    public abstract void RegisterUser(PersistenceCallback onComplete);
    public abstract void StartGame(PersistenceCallback onComplete);

    /// <summary>
    /// Leaves the world JSON in PlayerPrefs under GameConstants.PREFS_WORLD_JSON for
    /// DataManager.ProcessData, then calls onComplete.
    /// </summary>
    public abstract void GetWorld(PersistenceCallback onComplete);

    public abstract void LinkExternalNetwork(SuccessCallback onSuccess, FailureCallback onError, string key, string value);
    public abstract void UnlinkExternalNetwork(SuccessCallback onSuccess, FailureCallback onError, string key, string value);
    public abstract void PauseSuspend();
    public abstract void PauseResume();
    public abstract void SendClientLogging(List<BaseReportingObject> reportObjects, bool testConnection = true);
    public abstract void GetPVPHistory(PersistenceCallback onComplete);
    public abstract void RenameUser(string newName, PersistenceCallback onComplete, FailureCallback onError);
    public abstract void PopulateLeaderboard(LeaderboardInstance leaderboard, PersistenceCallback onComplete, FailureCallback onError);
    public abstract void ProcessTransactions(List<IPlayerTransaction> trans, bool retry, PersistenceCallback onSuccess, FailureCallback onError);
    public abstract void ClearTransactionListeners();
    public abstract void RegisterTransactionListener(ITransactionBatchListener listener);
    public abstract void RemoveTransactionListener(ITransactionBatchListener listener);
}
