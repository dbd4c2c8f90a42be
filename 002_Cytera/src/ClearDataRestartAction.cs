/*
 * Resets client state for a restart: it optionally deletes cached PlayerPrefs keys, then clears
 * GameManager, persistence transaction listeners, network flags and experiments before completing.
 * It declares dependencies on the notify-event and flush-transactions restart steps, and
 * AuthenticationRestartAction depends on it.
 */
using UnityEngine;
using Cytera.Core;

public class ClearDataRestartAction : GameInitAction
{
    public const string ACTION_ID = "RESTART_ACTION_CLEAR_DATA";
    private bool _clearCaches = false;
    public ClearDataRestartAction(bool clearCaches)
    {
        _clearCaches = clearCaches;
        // Literal ids; they must match the notify-event and flush-transactions restart actions'
        // ACTION_ID values.
        AddDependency("RESTART_ACTION_NOTIFY_EVENT");
        AddDependency("RESTART_ACTION_FLUSH_TRANSACTIONS");
    }

    public override bool ReportTiming { get { return false; } }

    public override string ActionId { get { return ACTION_ID; } }

    public override void Execute()
    {
        // Deleting persisted data is necessary in rare cases where we want to force re-downloads of cached resources

        if (_clearCaches)
        {
            PlayerPrefs.DeleteKey("BATTLE_TIMING_VERSION");
            PlayerPrefs.DeleteKey("world_json");
            PlayerPrefs.DeleteKey("world_version");
            PlayerPrefs.DeleteKey("MOTD_TIMESTAMP");
            PlayerPrefs.DeleteKey("MOTD_SEEN_DATA");
            PlayerPrefs.DeleteKey("MOTD_ACTION_DATA");
            PlayerPrefs.DeleteKey(DeviceProfileManager.RESOURCES_PLAYER_PREF_KEY);
            PlayerPrefs.DeleteKey(DeviceProfileManager.AGE_GATE_PREF_KEY);
            PlayerPrefs.DeleteKey(DeviceProfileManager.LOWPERF_PLAYER_PREF_KEY);
            // Save writes the deletions to disk now instead of leaving them until Unity's next
            // save.
            PlayerPrefs.Save();
        }
        GameManager.Instance.ClearForRestart();
        // Drops persistence listeners, including those InitializeManagersInitAction registers.
        ServiceLocator.GetService<IPersistenceService>(true).ClearTransactionListeners();
        NetworkUtils.Instance.UserExists = false;
        NetworkUtils.Instance.GameStarted = false;
        NetworkUtils.Instance.ExperimentVariant = "_none_";

        GameManager.DataManager.ClearExperiments();
            CompleteAction();
    }

}
