/*
 * Infers crashes of the previous run from values it kept in PlayerPrefs. The constructor reads the
 * previous session's values once, logs them and deletes their keys. Start and Stop write the
 * active flag and save it at once. A run that ends without Stop leaves the flag set, and the next
 * run treats that as a crash. CheckForPreviousCrash then sends one server report, but only for
 * sessions picked by a configured sampling threshold. The Store methods keep the crumb, time and
 * version values up to date for that report.
 */
using UnityEngine;

public class CrashTracker
{
	private bool active;
	/// <summary>
	/// Set between 1 and 100000 inclusive and compared with the threshold, so a threshold of 5000
	/// lets marks 1 to 5000 report.
	/// </summary>
	private int samplingMark;

	private const string KEY_ACTIVE = "swccg_crashTracker_active";
	private const string KEY_CRUMB_COUNT = "swccg_crashTracker_crumbCount";
	private const string KEY_CRUMB_TRAIL = "swccg_crashTracker_crumbTrail";
	private const string KEY_CLIENT_VERSION = "swccg_crashTracker_clientVersion";
	private const string KEY_WORLD_VERSION = "swccg_crashTracker_worldVersion";
	private const string KEY_BUNDLE_ID = "swccg_crashTracker_bundleId";
	private const string KEY_EXPERIMENTS = "swccg_crashTracker_experiments";
	private const string KEY_NETWORK_TIME = "swccg_crashTracker_networkTime";

	/// <summary>
	/// These fields hold the values read at construction; a missing string key reads as "?".
	/// </summary>
	private bool previousSessionActive = false;
	private int previousCrumbCount = -1;
	private string previousCrumbTrail = null;
	private string previousClientVersion = null;
	private string previousWorldVersion = null;
	private string previousBundleId = null;
	private string previousExperiments = null;
	private string previousNetworkTime = null;

	public CrashTracker()
	{
		// A zero or negative threshold, including the default of -1, can never pass.
		samplingMark = GameConstants.RANDOM.Next(100000) + 1;
		ReadPreviousSession();
	}

	public void Stop()
	{
		active = false;
		StoreActiveState();
	}

	public void Start()
	{
		active = true;
		StoreActiveState();
	}
	
	private void ReadPreviousSession()
	{
		// A missing key reads as 0, so a first run is never taken for a crash.
		previousSessionActive = (PlayerPrefs.GetInt(KEY_ACTIVE, 0) != 0);
		previousCrumbCount = PlayerPrefs.GetInt(KEY_CRUMB_COUNT, -1);
		// Wrapped in quotes, so a missing trail becomes "\"?\"" rather than a bare "?".
		previousCrumbTrail = "\"" + PlayerPrefs.GetString(KEY_CRUMB_TRAIL, "?") + "\"";
		previousClientVersion = PlayerPrefs.GetString(KEY_CLIENT_VERSION, "?");
		previousWorldVersion = PlayerPrefs.GetString(KEY_WORLD_VERSION, "?");
		previousBundleId = PlayerPrefs.GetString(KEY_BUNDLE_ID, "?");
		previousExperiments = PlayerPrefs.GetString(KEY_EXPERIMENTS, "?");
		previousNetworkTime = PlayerPrefs.GetString(KEY_NETWORK_TIME, "?");

		Cytera.Core.GameLog.Log(
			"Previous session info:\n" +
			"  previousSessionActive:  " + previousSessionActive + "\n" +
			"  previousCrumbCount:     " + previousCrumbCount + "\n" +
			"  previousCrumbTrail:     " + previousCrumbTrail + "\n" +
			"  previousClientVersion:  " + previousClientVersion + "\n" +
			"  previousWorldVersion:   " + previousWorldVersion + "\n" +
			"  previousBundleId:       " + previousBundleId + "\n" +
			"  previousExperiments:    " + previousExperiments + "\n" +
			"  previousNetworkTime:    " + previousNetworkTime
		);

		// clear for next time
		PlayerPrefs.DeleteKey(KEY_ACTIVE);
		// Deleting the keys ties the stored values to one session, so data a later run never
		// writes can't reach its report.
		PlayerPrefs.DeleteKey(KEY_CRUMB_COUNT);
		PlayerPrefs.DeleteKey(KEY_CRUMB_TRAIL);
		PlayerPrefs.DeleteKey(KEY_CLIENT_VERSION);
		PlayerPrefs.DeleteKey(KEY_WORLD_VERSION);
		PlayerPrefs.DeleteKey(KEY_BUNDLE_ID);
		PlayerPrefs.DeleteKey(KEY_EXPERIMENTS);
		PlayerPrefs.DeleteKey(KEY_NETWORK_TIME);
	}
	
	public void CheckForPreviousCrash()
	{
		// With a threshold of 5000, a mark of 6000 returns here and no report is sent.
		if (samplingMark > Cytera.Core.Configure.GetInt("INFERRED_CRASH_LOG_THRESHOLD", -1)) {
			return;
		}

		if (previousSessionActive) {
			GameManager.ReportingManager.LogToServer(ServerLogLevel.ERROR, "error", "inferredCrashReport",
				"crumbCount", previousCrumbCount.ToString(), 
				"crumbTrail", previousCrumbTrail, 
				"clientVersion", previousClientVersion,
				"worldVersion", previousWorldVersion,
				"bundleId", previousBundleId,
				"experiments", previousExperiments,
				"lastTime", previousNetworkTime
			);

			// this only makes sure we send one inferredCrashReport per crash once the user starts generating logs
			previousSessionActive = false;
		}
	}

	public void StoreActiveState()
	{
		// Saved at once so the flag is on disk even if the process dies right after.
		PlayerPrefs.SetInt(KEY_ACTIVE, (active) ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void StoreCrumbInfo()
	{
		PlayerPrefs.SetInt(KEY_CRUMB_COUNT, CrittercismHelper.CrumbCount);
		PlayerPrefs.SetString(KEY_CRUMB_TRAIL, CrittercismHelper.CrumbTrail);
		PlayerPrefs.SetString(KEY_NETWORK_TIME, NetworkUtils.Instance.ServerTime.ToString());
		PlayerPrefs.Save();
	}

	public void StoreVersionInfo()
	{
		PlayerPrefs.SetString(KEY_CLIENT_VERSION, NetworkUtils.Instance.ClientVersion);
		PlayerPrefs.SetString(KEY_WORLD_VERSION, NetworkUtils.Instance.WorldVersion);
		PlayerPrefs.SetString(KEY_BUNDLE_ID, NetworkUtils.Instance.ResourceBundleID);

		string expVariant = NetworkUtils.Instance.ExperimentVariant;
		// A null variant is stored as it is. Inner double quotes become two single quotes, so the
		// added outer quotes stay the only ones.
		if (expVariant != null) {
			expVariant = "\"" + expVariant.Replace("\"", "''") + "\"";
		}
		PlayerPrefs.SetString(KEY_EXPERIMENTS, expVariant);

		PlayerPrefs.Save();
	}
}
