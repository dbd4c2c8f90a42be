/*
 * Asks the player to accept resource use on Android. Declining records a persistent flag, reports
 * it once, and quits the app. Accepting records a separate flag. If the player had declined
 * before, accepting sends a follow-up report, and the dialog then closes.
 */
using Cytera.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidResourceWarningDialog : ConstructedTwoButtonDialog
{
	public override bool BackButtonClosesDialog
	{
		get
		{
			return true;
		}
	}

	private void OnEnable()
	{
		// Set in OnEnable so it takes effect before Start sets the title.
		DialogComp.TitleWidget.OnlyConstructOnce = true;
	}

	private void Start()
	{
		DialogComp.SetBodyTextByKey("SYSTEM_ANDROID_RESOURCE_TEXT");
		DialogComp.TitleWidget.SetTitleByKey("SYSTEM_ANDROID_RESOURCE_TITLE");
		DialogComp.LeftButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_ANDROID_RESOURCE_DECLINE");
		DialogComp.LeftButtonWidget.SetHandler(ClickDecline);
		DialogComp.RightButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_ANDROID_RESOURCE_ACCEPT");
		DialogComp.RightButtonWidget.SetHandler(ClickAccept);
	}

	private void ClickDecline()
	{
		int storedValue = PlayerPrefs.GetInt(DeviceProfileManager.RESOURCES_DECLINED_PLAYER_PREF_KEY);
		// Only the first decline is stored and reported; later declines skip straight to quitting.
		if (storedValue != DeviceProfileManager.RESOURCES_PLAYER_PREF_VALUE)
		{
			PlayerPrefs.SetInt(DeviceProfileManager.RESOURCES_DECLINED_PLAYER_PREF_KEY, DeviceProfileManager.RESOURCES_PLAYER_PREF_VALUE);
			PlayerPrefs.Save();

			LimitedReportingObject reportingObject = new LimitedReportingObject(ServerLogLevel.INFO, "ReportType", "AndroidResourceDecline");
			var reportPayload = new List<BaseReportingObject>();
			reportPayload.Add(reportingObject);
			ServiceLocator.GetService<IPersistenceService>(true).SendClientLogging(reportPayload, false);
		}

		// Quits in both cases, after a 0.1 second wait instead of immediately; the coroutine needs
		// this component to stay active.
		StartCoroutine(WaitThenQuit());
	}

	private IEnumerator WaitThenQuit()
	{
		yield return new WaitForSeconds(0.1f);
		Application.Quit();
	}

	private void ClickAccept()
	{
		PlayerPrefs.SetInt(DeviceProfileManager.RESOURCES_PLAYER_PREF_KEY, DeviceProfileManager.RESOURCES_PLAYER_PREF_VALUE);
		
		PlayerPrefs.Save();

		// The declined flag is not cleared here, so it still holds for any later accept.
		int value = PlayerPrefs.GetInt(DeviceProfileManager.RESOURCES_DECLINED_PLAYER_PREF_KEY);
		if (value == DeviceProfileManager.RESOURCES_PLAYER_PREF_VALUE)
		{
			LimitedReportingObject reportingObject = new LimitedReportingObject(ServerLogLevel.INFO, "ReportType", "AndroidResourceAcceptAfterDecline");
			var reportPayload = new List<BaseReportingObject>();
			reportPayload.Add(reportingObject);
			ServiceLocator.GetService<IPersistenceService>(true).SendClientLogging(reportPayload, false);			
		}
		CloseDialog(true);
	}
}
