/*
 * Scene object that forwards string callbacks to services fetched from ServiceLocator, logging
 * most of them under INTEGRATION. Update polls the in-app shop service every quarter second once
 * that service exists. Memory warnings are counted; they may trigger a one-time report and dialog,
 * and they force a memory clear at most once every 30 seconds. Opened views are tracked by name in
 * a set, so sound pauses when the first opens and resumes when the last closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cytera.Core;

public class InfoManager : InitDependentMonoBehavior
{
	public const string INFO_MANAGER_OBJECT_NAME = "__InfoManager__";

	/// <summary>
	/// Accumulates frame time until it passes UPDATE_CHECK_INTERVAL, then is reset to zero.
	/// </summary>
	private float _updateTime = 0.0f;
	private float UPDATE_CHECK_INTERVAL = 0.25f;
	/// <summary>
	/// Static, so the last clear time and the warning count are shared by every instance; starting
	/// at zero means no clear happens in the first 30 seconds of real time.
	/// </summary>
	private static float _lastMemoryWarning = 0.0f;
	private float MINIMUM_GC_INTERVAL = 30.0f;
	private bool _memoryWarningReported = false;
	private bool _tapjoyVisible = false;
	private HashSet<string> _tapjoyViews = new HashSet<string>();
	private static int _numMemoryWarnings = 0;

	private IInAppShopService _inappService;

	void Awake()
	{
		GameManager.InfoManager = this;
	}

	public void Update()
	{
		_updateTime += Time.deltaTime;

		// At 60 fps each frame adds about 0.0167 s, so the check runs roughly every 16 frames; the
		// leftover time is dropped at reset, so the interval is never shorter than 0.25 s.
		if (_updateTime > UPDATE_CHECK_INTERVAL)
		{
			if(_inappService == null)
			{
				// The lookup is retried on each interval until the service is registered; once
				// cached, it is never fetched again.
				if(ServiceLocator.Exist<IInAppShopService>())
				{
					_inappService = ServiceLocator.GetService<IInAppShopService>(true);
				}
			}

			if(_inappService != null)
			{
				_inappService.Update();
			}

			_updateTime = 0.0f;
		}
	}

	public void BurstlyCallback(string message)
	{
		ServiceLocator.GetService<IBurstlyService>(false).BurstlyCallback(message);
	}

	public void ReferralStoreCallback(string message)
	{
		GameLog.Log("InfoManager::ReferralStoreCallback:" + message ,"INTEGRATION");
		
		ServiceLocator.GetService<IReferralStoreService>(false).ReferralStoreCallback(message);
	}

	public void FacebookCallback(string message)
	{
		GameLog.Log("InfoManager::FacebookCallback:" + message, "INTEGRATION");

		ServiceLocator.GetService<IFacebookService>(false).FacebookCallback(message);
	}

	public void AudioDeviceCallback(string message)
	{
		GameLog.Log("InfoManager::AudioDeviceCallback:" + message, "INTEGRATION");
		// Only the exact string "1" gives the event true; any other message, including an empty
		// one, gives false.
		GameManager.EventManager.QueueEvent(new HeadphonesEvent(message == "1"));
	}

	public void GameCenterCallback(string message)
	{
		GameLog.Log("InfoManager::GameCenterCallback:" + message, "INTEGRATION");

		ServiceLocator.GetService<IGameCenterService>(false).GameCenterCallback(message);
	}

	public void MemoryWarningCallback(string message)
	{
		//if the GameWorld isn't initialized yet, skip the memory warning as it is from the launch sequence
		if(!GameManager.Instance.IsInitializing())
		{
			//If the game is paused or the app isn't active it means that it is in the process of being closed so skip the warning
			if(PauseResumeManager.IsActive())
			{
				GameLog.LogAlways("InfoManager::MemoryWarningCallback:" + message);

				_numMemoryWarnings++;
				
				// Reported at most once per instance: it needs a third or later warning and real
				// time past the configured wait, so warnings 1 and 2 never report, and warning 3
				// reports only if the wait has passed.
				if(!_memoryWarningReported && _numMemoryWarnings > 2 && Time.realtimeSinceStartup > GameManager.DataManager.GetPropAsFloat("MemoryWarningDialogWaitTime", true))
				{
					_memoryWarningReported = true;

					GameManager.ReportingManager.CheckSendLogToServer("INSTRUMENTATION_THRESHOLD", ServerLogLevel.WARN, "Warning", "LowMemory", 
						"Message", message, "Count", _numMemoryWarnings.ToString());

					// The dialog is shown only when the property is exactly 1; the server log
					// above is sent either way.
					if(GameManager.DataManager.GetPropAsInt("MemoryWarningDialogEnabled", true) == 1)
					{
                        GameManager.DialogManager.ForceDialog<LowMemoryWarningDialog>(null);
					}
				}

				// With the last clear at 0 s, a warning at 20 s skips the clear and one at 31 s
				// clears and records 31, so the next clear needs a warning after 61 s.
				if(_lastMemoryWarning + MINIMUM_GC_INTERVAL < Time.realtimeSinceStartup)
	   			{
					_lastMemoryWarning = Time.realtimeSinceStartup;
					GameManager.Instance.BruteForceMemoryClear();
				}
			}
		}
	}

	public void UrbanAirshipCallback(string message)
	{
		GameLog.Log("InfoManager::UrbanAirshipCallback:" + message,"INTEGRATION");

		// The token is stored first so the transaction queued next carries it.
		NetworkUtils.Instance.DeviceToken = message;
		SendAdditionalInformation();
	}

	public void ViewOpened(string message)
	{
		GameLog.Log("InfoManager::ViewOpened:" + message, "INTEGRATION");

		// Checked before Add so only the first view pauses sound; as a set, reopening the same
		// name counts once and one close removes it.
		if(_tapjoyViews.Count == 0)
		{
			GameManager.SoundManager.Pause();
			_tapjoyVisible = true;
		}
		_tapjoyViews.Add(message);
	}

	public void ViewClosed(string message)
	{
		GameLog.Log("InfoManager::ViewClosed:" + message, "INTEGRATION");

		// Removing a name not in the set does nothing, but if the set is then empty, Resume is
		// still called.
		_tapjoyViews.Remove(message);
		if(_tapjoyViews.Count == 0)
		{
			GameManager.SoundManager.Resume();
			_tapjoyVisible = false;
		}
	}

	public bool IsTapjoyVisible()
	{
		return _tapjoyVisible;
	}

	public void NativeDialogCallback(string message)
	{
		GameLog.Log("InfoManager::NativeDialogCallback:" + message, "INTEGRATION");

		ServiceLocator.GetService<IPlatformService>(false).NativeDialogCallback(message);
	}

	public void SendAdditionalInformation()
	{
		bool isKid = GameManager.AgeGateManager.IsKid();
		string countryCode = GameManager.AgeGateManager.GetAgeGateCountryCode();

		// Sends the age-gate kid flag, the country code and whatever device token is stored at
		// this moment.
		GameManager.TransactionManager.QueueTransaction( new AdditionalInfoTransaction(isKid, countryCode, NetworkUtils.Instance.DeviceToken) );
	}

	public void ShowPregameInterstitialWithDelay()
	{
		StartCoroutine(WaitThenShowInterstitial());
	}

	private IEnumerator WaitThenShowInterstitial()
	{
		// Unity stops this coroutine if the object is destroyed or deactivated during the
		// four-second wait, and the interstitial is then not shown.
		yield return new WaitForSeconds(4.0f);
		ServiceLocator.GetService<IBurstlyService>(false).ShowInterstitial(Configure.GetString("BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID", null));
	}
}
