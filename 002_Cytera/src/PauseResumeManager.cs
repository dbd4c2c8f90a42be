/*
 * Reacts to Unity's application pause callback while active. On pause it records the time and
 * halts energy refresh, transactions, quests, polling, sound and crash tracking. On resume it
 * measures the time away and either requests a full restart or reactivates those systems itself.
 * The active flag and pause time are static, so every instance shares them, and Pause switches
 * handling off until Activate runs again.
 */
using UnityEngine;
using Cytera.Core;

public class PauseResumeManager : InitDependentMonoBehavior
{
	private static bool _active;
	public PauseResumeManager()
	{
	
	}
	
	private static long _lastPaused = 0;
	
	public void Activate()
	{
		_active = true;

		if (Configure.GetBool("RUN_APP_IN_BACKGROUND", false))
		{
			Application.runInBackground = true;
		}
	}
	
	public void Pause()
	{
		_active = false;
	}
	
	public static bool IsActive()
	{
		return _active;
	}
	
	protected override void DoStart()
	{
		Activate();
	}

	private void OnApplicationPause(bool pause)
	{
		if (_active)
		{
			if (pause)
			{
				HandleApplicationPause();
			}
			else
			{
				HandleApplicationResume();
			}
		}
	}

	private void HandleApplicationPause()
	{
		// Whole seconds since startup. Resume treats 0 as no recorded pause, so a pause within the
		// first second is ignored on resume.
		_lastPaused = Mathf.FloorToInt(Time.realtimeSinceStartup);
		GameLog.LogAlways("[PauseResumeManager] Pausing at " + _lastPaused);

		CrittercismHelper.LogBreadcrumb("SuspendGame");

		GameManager.Player.EnergyManager().PauseRefresh();

		GameManager.TransactionManager.Pause();
		ServiceLocator.GetService<IQuestService>().Pause();
		GameManager.ConnectionManager.PausePolling();

		GameManager.ReportingManager.SendReports(false);

        GameManager.SoundManager.Pause();

        GameManager.LocalNotificationmanager.Shedule();
        
		GameManager.CrashTracker.Stop();
		ServiceLocator.GetService<IPersistenceService>().PauseSuspend();
	}
	
	private void HandleApplicationResume()
	{
		if (_active == false || _lastPaused == 0)
		{
			return;
		}

		CrittercismHelper.LogBreadcrumb("ResumeGame");

		GameManager.CrashTracker.Start();
        
        ServiceLocator.GetService<ILocalNotificationService>(false).CancelAllNotifications();
		// Example: paused at 100 and resumed at 250 gives a delta of 150. Each threshold below
		// falls back to -1, so when that fallback applies, any delta of 0 or more passes it.
		long delta = Mathf.FloorToInt(Time.realtimeSinceStartup) - _lastPaused;
		GameLog.LogAlways(string.Format("[PauseResumeManager] Unpaused at {0}, paused for {1}", Mathf.FloorToInt(Time.realtimeSinceStartup), delta));

		bool isBurstlyVisible = ServiceLocator.GetService<IBurstlyService>(false).IsBurstlyVisible();
		bool isTapjoyVisible = GameManager.Instance != null && GameManager.InfoManager != null && GameManager.InfoManager.IsTapjoyVisible();

		if (!isBurstlyVisible && !isTapjoyVisible)
		{
			GameManager.SoundManager.Resume();
		}
		
		if (delta > Configure.GetInt("RESET_COOKIE_FROM_SUSPEND_SECS", -1))
		{
			NetworkUtils.Instance.ClearServerCookie();
		}
        
		ServiceLocator.GetService<IPersistenceService>().PauseResume();

		// Past this threshold the game restarts instead. The restart chain's
		// PauseCompleteRestartAction then does the reactivation that the else branch does here.
		if (delta > Configure.GetInt("RESTART_FROM_SUSPEND_SECS", -1))
		{
			GameManager.Instance.TryRestart(false);
		}
		else
		{
			GameManager.TransactionManager.Activate();
			GameManager.TransactionManager.FlushAll();
			GameManager.Player.EnergyManager().ActivateRefresh();
			ServiceLocator.GetService<IQuestService>().Activate();
			GameManager.ConnectionManager.StartPolling();

			if (delta > Configure.GetInt("RESTART_OTHER_ACTIONS_SECS", -1))
			{
				ShowBurstlyResumeEvent();
			}
		}

        ServiceLocator.GetService<IInAppShopService>(false).InitInAppContent();
	}

    private void ShowBurstlyResumeEvent()
    {
        // All three conditions must hold: the BURSTLY flag, a kill switch of exactly 0 (its -1
        // fallback blocks the ad), and the age gate allowing it.
        if(Configure.GetBool("BURSTLY", false) 
            && Configure.GetInt("KILLSWITCH_BURSTLY", -1) == 0
            && GameManager.AgeGateManager.IsBurstlyAllowed())
        {
            ServiceLocator.GetService<IBurstlyService>(false).ShowInterstitial(Configure.GetString("BURSTLY_RESUME_INTERSTITIAL_ZONE_ID", null));
        }
        
    }
}
