/*
 * Holds the settings screen's three panel objects and publishes itself as the static instance in
 * DoAwake; Instance stays null before that.
 */
using UnityEngine;

public class SettingsSceneManager : ISceneManager 
{
	public GameObject aboutContainer;
	public GameObject languageContainer;
	public GameObject settingsContainer;

	private static SettingsSceneManager _instance;
	public static SettingsSceneManager Instance{
		get{ return _instance;}
	}

	protected override void DoAwake ()
	{
		_instance = this;
	}



	protected override void DoStart ()
	{
	}

}
