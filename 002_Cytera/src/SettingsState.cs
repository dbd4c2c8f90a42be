/*
 * Scene state for the settings screen in MainScene. Entering always shows the settings panel and
 * hides the about and language panels. The back button either returns from those sub-panels or
 * leaves for world select.
 */
using UnityEngine;
using Cytera.Core;

public class SettingsState : SceneContext
{
	public override SceneContextId ContextId {
		get {
			return SceneContextId.Settings;
		}
	}

	public override string SceneName {
		get {
			return "MainScene";
		}
	}

	public override ISceneManager SceneManager {
		get {
			return SettingsSceneManager.Instance;
		}
	}


	public override void EnterState (SceneContextId previousContext)
	{
		TitleBar.SetText ("Settings");

		if (Configure.GetBool ("REFERRAL_STORE", false)) {
			GameAnalytics.LogAdAction ("More_Cytera", "Main_Button", "Impression");
		}
		SettingsSceneManager.Instance.settingsContainer.SetActive (true);
		SettingsSceneManager.Instance.aboutContainer.SetActive (false);
		SettingsSceneManager.Instance.languageContainer.SetActive (false);
	}


	/// <summary>
	/// Returns true in both branches: from the settings panel it queues world select, and from the
	/// about or language panel it only swaps back to settings.
	/// </summary>
	public override bool HandleBackButton ()
	{
		if (SettingsSceneManager.Instance.settingsContainer.activeSelf) {
			GameManager.EventManager.QueueEvent (new ChangeUIStateEvent (new MissionWorldSelectContext ()));
		} else {
			SettingsSceneManager.Instance.settingsContainer.SetActive (true);
			SettingsSceneManager.Instance.aboutContainer.SetActive (false);
			SettingsSceneManager.Instance.languageContainer.SetActive (false);
		}
		return true;
	}
}
