/*
 * Drives the settings screen. Start wires each button to its click method, restores the three
 * sliders from PlayerPrefs, and shows or hides the Facebook, game service and developer rows from
 * Configure flags and platform checks. It also subscribes to headphone, Facebook and game service
 * events, which OnDestroy detaches. Slider change methods save to PlayerPrefs and queue volume
 * events only after Start sets _inicialised. The game service button, its container and the
 * controller button are all set by UpdateGameCenterButtonStatus, whether the status comes from
 * Start or from an authorisation event.
 */
using UnityEngine;
using Cytera.Core;

public class SettingsButtonHandler : MonoBehaviour {

    public ButtonWidgetAdapter helpButton;
	public ButtonWidgetAdapter aboutButton;
	public ButtonWidgetAdapter cardAlmanacButton;
	public ButtonWidgetAdapter allyManagerButton;
	public ButtonWidgetAdapter playerProfileButton;
	public ButtonWidgetAdapter setLanguageButton;
    public GameObject gameConnectionContainer;
    public GameObject gameObjectHologram;
    public ButtonIconWidgetAdapter gameServiceButton;
	public ButtonIconWidgetAdapter facebookButton;
    public GameObject gameServiceContainer;
    public ButtonIconWidgetAdapter controllerButton;
    public IconWidgetAdapter leaderboardButton;
    public IconWidgetAdapter achievementButton;
    public ButtonWidgetAdapter privacyPolicyButton;
    public ButtonWidgetAdapter termsOfUseButton;
	public ButtonWidgetAdapter referralButton;
	public DiscreteSlider battleSpeedSlider;
	public DiscreteSlider soundSlider;
	public DiscreteSlider musicSlider;
    public AudioClipMap sliderSfx;

	public GameObject aboutContainer;
	public GameObject settingsContainer;
	public GameObject languageContainer;

	/// <summary>
	/// Stays false while Start restores the saved slider values, so a slider change callback fired
	/// during that restore neither writes the value back to PlayerPrefs nor queues a volume or
	/// sound event.
	/// </summary>
	private bool _inicialised = false;
	/// <summary>
	/// Tracks whether the leaderboard and achievement buttons should be visible;
	/// OnClickGSController flips it and an authorisation event resets it to true.
	/// </summary>
	private bool _gsFeatureVisible = true;

	void Start () {
        // SetHandler does no null check, so every ButtonWidgetAdapter field wired here must be
        // assigned; the two icon buttons go through SetIconHandler, which tolerates an empty
        // field.
        SetHandler(helpButton, OnClickHelp);
        SetHandler(cardAlmanacButton, OnClickCardAlmanac);
        SetHandler(allyManagerButton, OnClickAllyManager);
        SetHandler(playerProfileButton, OnClickPlayerProfile);
        SetHandler(setLanguageButton, OnClickSetLanguage);
        SetHandler(aboutButton, OnClickAbout);
        SetHandler(gameServiceButton, OnClickGameService);
        SetHandler(facebookButton, OnClickFacebook);
        SetHandler(controllerButton, OnClickGSController);
        SetIconHandler (leaderboardButton, OnClickGSLeaderboard);
        SetIconHandler (achievementButton, OnClickGSAchievements);
		SetHandler(privacyPolicyButton, OnClickPrivacyPolicy);
		SetHandler(termsOfUseButton, OnClickTermsOfUse);
        SetHandler(referralButton, OnClickReferral);

		// Each slider keeps its inspector default unless its key was saved earlier by the matching
		// change method.
		if (PlayerPrefs.HasKey ("PLAYER_SETTINGS_BATTLE_SPEED"))
			battleSpeedSlider.value = PlayerPrefs.GetFloat ("PLAYER_SETTINGS_BATTLE_SPEED");
		if (PlayerPrefs.HasKey ("PLAYER_SETTINGS_SOUND_VOLUME"))
			soundSlider.value = PlayerPrefs.GetFloat ("PLAYER_SETTINGS_SOUND_VOLUME");
		if (PlayerPrefs.HasKey ("PLAYER_SETTINGS_MUSIC_VOLUME"))
			musicSlider.value = PlayerPrefs.GetFloat ("PLAYER_SETTINGS_MUSIC_VOLUME");



        // Facebook is offered only when the FACEBOOK flag is on, the platform account is not
        // restricted and the age gate allows it; a logged-in user sees the button locked, and in
        // every other case the button is hidden.
        if(Configure.GetBool("FACEBOOK", false) && !ServiceLocator.GetService<IPlatformService>().IsRestrictedAccount() && 
			GameManager.AgeGateManager.IsFacebookAllowed()){
                if (ServiceLocator.GetService<IFacebookService>().IsLoggedIn()) {
					facebookButton.SetLock(true);
				}
		}else{
			 facebookButton.gameObject.SetActive(false);      
		}

        // With GAME_CENTER on, Amazon clients get Amazon icons for the button, leaderboard and
        // achievements, while other clients get only the button icon swapped; the current
        // authentication status then sets the initial lock and visibility.
        if (Configure.GetBool("GAME_CENTER", false))
        {
            if(ServiceLocator.GetService<IPlatformService>().IsAmazonClient()){
                gameServiceButton.SetIcon("ui_connections_icon_gamecircle");
                leaderboardButton.SetIcon("ui_icon_leaderboards_amazon");
                achievementButton.SetIcon("ui_icon_achievements_amazon");
            } else {
                gameServiceButton.SetIcon("ui_connections_icon_google");
            }

            bool isAuthenticated = ServiceLocator.GetService<IGameCenterService>().IsUserAuthenticated();
	   		UpdateGameCenterButtonStatus(isAuthenticated);
		} else {
            gameServiceButton.gameObject.SetActive(false);
            gameServiceContainer.SetActive(false);
        }

		// These three subscriptions are matched by the DetachListener calls in OnDestroy, so the
		// handlers are not left registered after this object is destroyed.
		GameManager.AddListener<HeadphonesEvent> (HandleHeadphonesEvent, EventManager.Priority.DEFAULT);
		GameManager.AddListener<FacebookStatusUpdatedEvent> (UpdateFacebookButton, EventManager.Priority.DEFAULT);
		GameManager.AddListener<GameCenterAuthorisedEvent> (UpdateGameCenterButton, EventManager.Priority.DEFAULT);

		// The language and player profile buttons are shown only when DEVELOPERS_TOOLS is on.
		if (!Configure.GetBool ("DEVELOPERS_TOOLS", false)) {
			setLanguageButton.gameObject.SetActive (false);
			playerProfileButton.gameObject.SetActive (false);
		}

        // Hides the referral button's parent object rather than the button itself, so whatever
        // surrounds it under that parent disappears too.
        if(!Configure.GetBool("REFERRAL_STORE", false)){
			referralButton.transform.parent.gameObject.SetActive(false);
		}

		// This condition is the negation of the Facebook condition above; when Facebook is hidden
		// and GAME_CENTER is also off, the whole connection row is replaced by the hologram
		// object.
		if (!Configure.GetBool ("FACEBOOK", false) || ServiceLocator.GetService<IPlatformService>().IsRestrictedAccount () ||
			!GameManager.AgeGateManager.IsFacebookAllowed ()) {
			if (!Configure.GetBool("GAME_CENTER", false)) {
				gameConnectionContainer.SetActive(false);
				gameObjectHologram.SetActive(true);
			}
		}
		// Set last, so the slider handlers stay inert for every step above.
		_inicialised = true;
	}


    private void OnDestroy()
    {
	  // Detaching is skipped when GameManager.EventManager tests false, so teardown does not call
	  // into an event manager that is already gone.
	  if(GameManager.EventManager){
	     GameManager.DetachListener<HeadphonesEvent>(HandleHeadphonesEvent);
         GameManager.DetachListener<FacebookStatusUpdatedEvent>(UpdateFacebookButton);
         GameManager.DetachListener<GameCenterAuthorisedEvent>(UpdateGameCenterButton);
      }
    }


	/// <summary>
	/// Re-reads the login state on each Facebook status event, locking the button when logged in
	/// and unlocking it otherwise; with FACEBOOK off nothing changes.
	/// </summary>
	protected bool UpdateFacebookButton(FacebookStatusUpdatedEvent evt){

		if (Configure.GetBool("FACEBOOK", false)) {
			if (ServiceLocator.GetService<IFacebookService>().IsLoggedIn()) {
				facebookButton.SetLock(true);
			} else {
				facebookButton.SetLock(false);
			}
		}
        return false;
	}
	
	/// <summary>
	/// On disconnect, zeroes both volume sliders and calls their change methods directly, so the
	/// zeros are saved and volume events are queued; a connect event changes nothing. For example,
	/// with sound at 0.8, unplugging sets the saved sound volume to 0.
	/// </summary>
	public bool HandleHeadphonesEvent(HeadphonesEvent evt){
		GameLog.Log("HandleHeadphonesEvent:" + evt.connected, "SOUND");
        if (!evt.connected) {
            soundSlider.value = 0f;
            musicSlider.value = 0f;
            OnSoundsSliderChange ();
            OnMusicSliderChange ();
        }

        return false;
    }

    /// <summary>
    /// Also resets _gsFeatureVisible to true, so the next controller click treats the leaderboard
    /// and achievement buttons as visible and hides them.
    /// </summary>
    public bool UpdateGameCenterButton(GameCenterAuthorisedEvent evt)
    {
        GameLog.Log("UpdateGameCenterButton:" + evt.GetAuthorized(), "INTEGRATION");
        if (Configure.GetBool("GAME_CENTER", false))
        {
            _gsFeatureVisible = true;
            UpdateGameCenterButtonStatus(evt.GetAuthorized());
        }
        return false;
	}

    /// <summary>
    /// When authorized, locks the game service button and shows its container; otherwise it hides
    /// the container. On Amazon clients the controller button is always hidden and the container is
    /// moved to local x -112, whatever the status. Elsewhere the controller is locked only when
    /// authorized and left as it was when not.
    /// </summary>
    private void UpdateGameCenterButtonStatus(bool authorized)
    {
        GameLog.Log("UpdateGameCenterButton authorized:" + authorized, "GAME_CENTER");
        gameServiceButton.SetLock(authorized);
        gameServiceContainer.SetActive(authorized);

        if (ServiceLocator.GetService<IPlatformService>().IsAmazonClient())
        {
            controllerButton.gameObject.SetActive(false);
            Vector3 localpos = new Vector3(-112, 0, 0);
            gameServiceContainer.transform.localPosition = localpos;
        }
        else if (authorized)
        {
            controllerButton.SetLock(true);
        }
    }

    private void SetHandler(ButtonWidgetAdapter widgetAdaptor, GenericClickHandler callback)
    {
        widgetAdaptor.SetHandler(callback);
    }

    /// <summary>
    /// Null-tolerant variant for the icon buttons; a missing icon simply gets no handler.
    /// </summary>
    private void SetIconHandler(IconWidgetAdapter widgetAdaptor, GenericClickHandler callback)
    {
        if(widgetAdaptor != null){
            widgetAdaptor.SetHandler(callback);
        }
    }

    /// <summary>
    /// The help URL opens only from OnConfirmHelp, the callback handed to VerifyLeaveApplication.
    /// </summary>
    public void OnClickHelp() 
	{
        GameManager.CommonUIManager.VerifyLeaveApplication(OnConfirmHelp);
	}

    private void OnConfirmHelp()
    {
        GameLog.Log("OnClickHelp", "INTEGRATION");
        // The support URL comes from the data manager property URLSupport, while the privacy and
        // terms links come from Configure.
        Application.OpenURL(GameManager.DataManager.GetProp("URLSupport"));
    }

	public void OnClickCardAlmanac() 
	{
        GameLog.Log("OnClickCardAlmanac", "INTEGRATION");
		// Only shows a NOT_IMPLEMENTED bubble text; no screen opens.
		TextFXManager.BubbleText("NOT_IMPLEMENTED", "Card_c3po_Tier1");
	}

	public void OnClickAllyManager() 
	{
        GameLog.Log("OnClickAllyManager", "INTEGRATION");
        TextFXManager.BubbleText("NOT_IMPLEMENTED", "Card_c3po_Tier1");
	}

	public void OnClickPlayerProfile() 
	{
        GameLog.Log("OnClickPlayerProfile", "INTEGRATION");
		// With DEVELOPERS_TOOLS on, this button leads to the cheats state through a queued
		// ChangeUIStateEvent; otherwise only the not-implemented bubble appears.
		if (Configure.GetBool ("DEVELOPERS_TOOLS", false)) {
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CheatsState()));
		}
		else {
            TextFXManager.BubbleText("NOT_IMPLEMENTED", "Card_c3po_Tier1");
		}
	}

	public void OnClickSetLanguage() 
	{
        GameLog.Log("OnClickSetLanguage", "INTEGRATION");
		// The about and language panels replace the settings panel, and
		// SettingsState.HandleBackButton restores the settings panel.
		languageContainer.SetActive(true);
		settingsContainer.SetActive(false);
	}

    public void OnClickGameService()
	{
        GameLog.Log("OnClickGameService", "INTEGRATION");
        // Account flags are reset before any sign-in or sign-out attempt.
        GameManager.AccountManager.ResetFlags();
        // When not authenticated, the click starts sign-in. When authenticated, Amazon clients
        // link the account with the service's network code and user id, and other platforms sign
        // out, so there the same button acts as a toggle.
        if (!ServiceLocator.GetService<IGameCenterService>().IsUserAuthenticated())
        {
            IGameCenterService gcService = ServiceLocator.GetService<IGameCenterService>();
            gcService.SignIn();

        }
        else
        {
            IGameCenterService gcService = ServiceLocator.GetService<IGameCenterService>();
            if (ServiceLocator.GetService<IPlatformService>().IsAmazonClient()){
                GameManager.AccountManager.LinkAccountWithSocialId(gcService.GetExternalNetworkCode(), gcService.GetUserId());
            } else{
            	gcService.SignOut();
    		}
        }
	}

	public void OnClickFacebook()
	{
        GameLog.Log("OnClickFacebook logged in:" + ServiceLocator.GetService<IFacebookService>().IsLoggedIn(), "INTEGRATION");
        // Restricted accounts get no action. Otherwise the click toggles: a logged-in user is
        // logged out, and a logged-out user has account flags reset and login started. The button
        // lock itself is only changed by UpdateFacebookButton.
        if(!ServiceLocator.GetService<IPlatformService>(true).IsRestrictedAccount())
        {
    		if(ServiceLocator.GetService<IFacebookService>().IsLoggedIn())
    		{
                ServiceLocator.GetService<IFacebookService>().Logout();
    		}
    		else 
    		{
                GameManager.AccountManager.ResetFlags();
                ServiceLocator.GetService<IFacebookService>().Login();
    		}
        }
	}


	public void OnClickPrivacyPolicy()
	{
        GameManager.CommonUIManager.VerifyLeaveApplication(OnConfirmPrivacyPolicy);
	}

	private void OnConfirmPrivacyPolicy(){
        GameLog.Log("OnClickPrivacyPolicy", "INTEGRATION");
        Application.OpenURL(Configure.GetString("CYTERA_PRIVACY_POLICY_URL"));
    }

    public void OnClickReferral()
    {
        GameManager.CommonUIManager.VerifyLeaveApplication(OnConfirmReferral);
    }

	public void OnClickTermsOfUse()
	{
		GameManager.CommonUIManager.VerifyLeaveApplication(OnConfirmTermsOfUse);
	}

    private void OnConfirmReferral()
    {
		// The referral service is created and registered on the first confirm only, and the Exist
		// check stops a second registration on later clicks; with REFERRAL_STORE off, confirming
		// does nothing.
		if (Configure.GetBool("REFERRAL_STORE", false)) {
			if (!ServiceLocator.Exist<IReferralStoreService>()) {
				IReferralStoreService referralStore = new ReferralStoreService();
				ServiceLocator.Register<IReferralStoreService>(referralStore);
			}
			ServiceLocator.GetService<IReferralStoreService>().ShowReferralStore();
		}
    }

	private void OnConfirmTermsOfUse(){
		GameLog.Log("OnClickTermsOfUse", "INTEGRATION");
		Application.OpenURL(Configure.GetString("CYTERA_TERMS_OF_USE_URL"));
	}

	public void OnClickAbout()
	{
        GameLog.Log("OnClickAbout", "INTEGRATION");
		aboutContainer.SetActive(true);
		settingsContainer.SetActive(false);
	}

	public void OnBattleSpeedSliderChange() 
	{
		if (_inicialised) {
            GameLog.Log("OnBattleSpeedSliderChange:" + battleSpeedSlider.value, "INTEGRATION");
			// PlayerPrefs.Save writes to disk right away rather than waiting for application quit.
			PlayerPrefs.SetFloat ("PLAYER_SETTINGS_BATTLE_SPEED", battleSpeedSlider.value);
			PlayerPrefs.Save ();
		}
	}

	public void OnSoundsSliderChange() 
	{
		if (_inicialised) {
            GameLog.Log("OnSoundsSliderChange:" + soundSlider.value, "INTEGRATION");
			PlayerPrefs.SetFloat ("PLAYER_SETTINGS_SOUND_VOLUME", soundSlider.value);
			PlayerPrefs.Save ();
            // The volume event carries the new slider value; the slider sound clip is queued only
            // when sliderSfx is assigned.
            GameManager.EventManager.QueueEvent(new SoundVolumeChangeEvent(soundSlider.value));
            if (sliderSfx != null)
            {
                GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(sliderSfx));
            }
		}
	}

	public void OnMusicSliderChange() 
	{
		if (_inicialised) {
            GameLog.Log("OnMusicSliderChange:" + musicSlider.value, "INTEGRATION");
			PlayerPrefs.SetFloat ("PLAYER_SETTINGS_MUSIC_VOLUME", musicSlider.value);
			PlayerPrefs.Save ();
			// Music changes queue a volume event but, unlike sound changes, no feedback clip.
			GameManager.EventManager.QueueEvent(new MusicVolumeChangeEvent(musicSlider.value));
		}
	}

    public void OnClickGSController()
	{
        GameLog.Log("OnClickGSController", "GAME_CENTER");
        // Starting from true, the first click hides the leaderboard and achievement buttons and
        // the second click shows them again.
        _gsFeatureVisible = !_gsFeatureVisible;
        leaderboardButton.gameObject.SetActive(_gsFeatureVisible);
        achievementButton.gameObject.SetActive(_gsFeatureVisible);
	}

    public void OnClickGSLeaderboard()
    {
        GameLog.Log("OnClickGSLeaderboard", "GAME_CENTER");
        IGameCenterService gcService = ServiceLocator.GetService<IGameCenterService>();
        // An unauthenticated tap starts sign-in instead of showing the leaderboard; the
        // leaderboard id is read from GS_LEADERBOARD_ID1 in Configure.
        if (gcService.IsUserAuthenticated())
        {
            gcService.ShowLeaderboard(Configure.GetString("GS_LEADERBOARD_ID1"));
        }
        else
        {
            gcService.SignIn();
        }
    }

    public void OnClickGSAchievements()
    {
        GameLog.Log("OnClickGSLeaderboard", "GAME_CENTER");
        IGameCenterService gcService = ServiceLocator.GetService<IGameCenterService>();
        // Follows the same rule as the leaderboard: sign in first, and show achievements only once
        // authenticated.
        if(gcService.IsUserAuthenticated())
        {
            ServiceLocator.GetService<IGameCenterService>().ShowAchievements();
        }else
        {
            gcService.SignIn();
        }
    }
}
