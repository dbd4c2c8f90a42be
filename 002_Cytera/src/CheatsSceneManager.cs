/*
 * Drives a debug cheats screen in which each public handler taking a GameObject is a button
 * callback that queues admin transactions, sets configuration flags, calls social, store or
 * platform services, or opens test dialogs. DoAwake publishes the component through the static
 * Instance, which CheatsState reads to switch between the main cheats grid and the localization
 * grid. DoStart subscribes to Facebook status events, fills the info labels and creates the nested
 * localization helper that the forwarding handlers call into. The helper builds batch buttons
 * whose widget names encode a start index and a count, and its card and part handlers parse those
 * names back to add that slice of prototypes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cytera.Core;
using Cytera.MobileNetwork;
using SWGDLib;
using Utils.MiniJSON;
using JsonFx.Json;

/// <summary>
/// Scene manager for the cheats screen, which CheatsState returns as its SceneManager.
/// </summary>
public class CheatsSceneManager : ISceneManager {
	public GameObject cheatsGridContainer;
	public GameObject localizationGridContainer;
	public UILabel resetPlayerLabel;
	public UILabel facebookLoginLabel;
	public UILabel userIdLabel;
	public UILabel clientVersionLabel;
	public UILabel worldVersionLabel;
	public UILabel deviceLabel;
	/// <summary>
	/// Set in DoAwake, so it stays null until the component has awoken, and a later awakening
	/// instance replaces an earlier one.
	/// </summary>
	private static CheatsSceneManager _instance;

	public static CheatsSceneManager Instance {
		get {
			return _instance;
		}
	}

	protected override void DoAwake() {
		_instance = this;
	}

	protected override void DoStart() {
		// Registers the same delegate that OnDestroy detaches, so the label follows login changes
		// only while this component exists.
		GameManager.EventManager.AddListener<FacebookStatusUpdatedEvent>(UpdateFacebookButton, EventManager.Priority.DEFAULT);
		// Called directly with a null event so the label is correct at start; UpdateFacebookButton
		// never reads its argument.
		UpdateFacebookButton(null);
		userIdLabel.text = "User ID: " + NetworkUtils.Instance.UserId;
		deviceLabel.text = "Model: " + SystemInfo.deviceModel;
		// Joins the platform version and build version as "version - build".
		clientVersionLabel.text = "Client Version: " + ServiceLocator.GetService<IPlatformService>(true).GetVersion() + " - " + ServiceLocator.GetService<IPlatformService>(true).GetBuildVersion();
		worldVersionLabel.text = "World Version = " + NetworkUtils.Instance.WorldVersion;

		// The flag only changes the button caption; ResetPlayer does the same work in both modes.
		if(Configure.GetBool("NETWORK_MODE", false))
			resetPlayerLabel.text = "Restart Client";
		else
			resetPlayerLabel.text = "Reset Player";

		// Created here, so the localization forwarding handlers below depend on DoStart having
		// run.
		this._localizationSubModule = new LocalizationCheatsSubModule();
	}
	
	/// <summary>
	/// Unsubscribes the handler added in DoStart so events raised after destruction do not reach
	/// this object.
	/// </summary>
	void OnDestroy() {
		GameManager.DetachListener<FacebookStatusUpdatedEvent>(UpdateFacebookButton);
	}

	// Admin Actions
	public void GetRich(GameObject go) {
		GameManager.TransactionManager.QueueTransaction(new AdminGetRichTransaction());
	}

	public void LevelUp(GameObject go) {
		GameManager.TransactionManager.QueueTransaction(new AdminLevelUpTransaction());
	}

	public void RefillEnergy(GameObject go) {
		GameManager.TransactionManager.QueueTransaction(new AdminRefillEnergyTransaction());
	}

	/// <summary>
	/// Only sets two configuration flags and queues no transaction, so any effect depends on code
	/// that reads these flags later.
	/// </summary>
	public void UnlockQuests(GameObject go) {
		Configure.Set("UNLOCK_ALL_MISSIONS", true);
		Configure.Set("UNLOCK_ALL_DIFFICULTIES", true);
	}

	/// <summary>
	/// Removes the four stored keys before queuing the restart, so the restarted scene no longer
	/// finds them in PlayerPrefs.
	/// </summary>
	public void ResetPlayer (GameObject go) {
		PlayerPrefs.DeleteKey("local_player_data");
		PlayerPrefs.DeleteKey("BATTLE_TIMING_VERSION");
		PlayerPrefs.DeleteKey("MOTD_TIMESTAMP");
		PlayerPrefs.DeleteKey("MOTD_SEEN_DATA");
		// Requests the restart through an event rather than loading a scene directly.
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new RestartSceneContext(true, false)));
	}

	// Tapjoy
	public void TapJoy(GameObject go) {
		GameLog.Log("[Cheats] Clicked TapJoy", "DEFAULT");
		// Offers open only when the config flag is on and the age gate also allows it; otherwise
		// the click is only logged.
		if(Configure.GetBool("TAPJOY", false) && GameManager.AgeGateManager.IsTapjoyAllowed())
			TapjoyPlugin.ShowOffers();
	}

	public void ReferralStore(GameObject go) {
		GameLog.Log("[Cheats] Clicked ReferralStore", "DEFAULT");
		if (Configure.GetBool("REFERRAL_STORE",false)) {
			// Registers the service lazily on the first click, so later clicks reuse the same
			// registered instance.
			if (! ServiceLocator.Exist<IReferralStoreService>())
			{
				IReferralStoreService serv = new ReferralStoreService();
				ServiceLocator.Register<IReferralStoreService>(serv);
			}
			ServiceLocator.GetService<IReferralStoreService>(false).ShowReferralStore();
		}
	}
	// Facebook
	public void Facebook(GameObject go) {
		GameLog.Log("[Cheats] Clicked Facebook", "DEFAULT");
		if(Configure.GetBool("FACEBOOK", false)) {
			GameLog.Log("FacebookService IsLoggedIn:" + ServiceLocator.GetService<IFacebookService>(false).IsLoggedIn(), "DEFAULT");
			// Toggles the session; the caption change arrives later through
			// FacebookStatusUpdatedEvent and UpdateFacebookButton.
			if (ServiceLocator.GetService<IFacebookService>(false).IsLoggedIn()) {
				ServiceLocator.GetService<IFacebookService>(false).Logout();
			}	
			else {
				ServiceLocator.GetService<IFacebookService>(false).Login();
			}
		}
	}

	// Facebook
	public void PostToWall(GameObject go) {
		GameLog.Log("[Cheats] Clicked PostToWall", "DEFAULT");
		// Posts only for a logged-in session, using fixed placeholder text for the message,
		// caption and description.
		if(Configure.GetBool("FACEBOOK", false) && ServiceLocator.GetService<IFacebookService>(false).IsLoggedIn()) {
			ServiceLocator.GetService<IFacebookService>(false).PublishStream("message",
					                    "http://media.example/OpenGraph/share/share.png",
					                    "StarWars", 
					                    "http://social.example/MobileGames",
					                    "caption",
					                    "description");
		}
	}
	
	// Facebook
	public void GetFBInfo(GameObject go) {
		GameLog.Log("[Cheats] Clicked FB info", "DEFAULT");
		if(Configure.GetBool("FACEBOOK", false) && ServiceLocator.GetService<IFacebookService>(false).IsLoggedIn()) {
			string accessToken = ServiceLocator.GetService<IFacebookService>(false).GetAccessToken();
			string fbId = ServiceLocator.GetService<IFacebookService>(false).GetId();
			// Logs only whether a token is present, never the token itself, while the id is
			// written as is.
			GameLog.LogAlways("[Cheats] FB access token = " + (string.IsNullOrEmpty(accessToken) ? "<none>" : "<redacted>"));
			GameLog.LogAlways("[Cheats] FB id = " + fbId);
		}
	}
	
	/// <summary>
	/// Sets the caption from the current login state and always returns false; the null check skips
	/// the update when the label reference is not set.
	/// </summary>
	protected bool UpdateFacebookButton (FacebookStatusUpdatedEvent evt) {
		//Only update the UI when cheats are loaded
		if (facebookLoginLabel != null && Configure.GetBool("FACEBOOK", false)) {
			if (ServiceLocator.GetService<IFacebookService>(false).IsLoggedIn()) {
				facebookLoginLabel.text = "FB logout";
			}
			else {
				facebookLoginLabel.text = "FB login";
			}
		}
		return false;
	}

	public void ResetTutorial(GameObject go) {
		Player player = GameManager.Player;
		// Clears the player's quests locally, then queues a squad save so the change goes out
		// through the transaction queue.
		player.QuestManager().ClearQuests();
		SaveSquadTransaction transaction = new SaveSquadTransaction();
		GameManager.TransactionManager.QueueTransaction(transaction);
	}

	public void TestNetwork(GameObject go) { 
		GameManager.ConnectionManager.TestConnection(null, true);
	}

	public void Buy1(GameObject go) { 
		GameLog.Log("[Cheats] Clicked Buy1", "DEFAULT");
		ServiceLocator.GetService<IInAppShopService>(true).Purchase("cytera.com.StarWarsCCGtest.gems1");
	}

	public void FakePVPHistory(GameObject go) {
		// Queues four fake battle entries in the order true, false, false, true.
		GameManager.TransactionManager.QueueTransaction(new PVPAddFakeBattleHistoryTransaction(true));
		GameManager.TransactionManager.QueueTransaction(new PVPAddFakeBattleHistoryTransaction(false));
		GameManager.TransactionManager.QueueTransaction(new PVPAddFakeBattleHistoryTransaction(false));
		GameManager.TransactionManager.QueueTransaction(new PVPAddFakeBattleHistoryTransaction(true));
		// Flushes the queue at once instead of leaving the four entries to the normal schedule.
		GameManager.TransactionManager.FlushAll();
	}

	public void FakePromotionMessage(GameObject go) {
		LeagueHelper.CreateFakePromotionMessage(false);
	}

	public void FakeDemotionMessage(GameObject go) {
		LeagueHelper.CreateFakeDemotionMessage(false);
	}

	public void FakeSeasonEndMessage(GameObject go) {
		LeagueHelper.CreateFakeSeasonEndMessage(false);
	}

	public void LogPlayerData(GameObject go) {
		// Serializes the player's data form to a JSON string and writes it to the Unity console.
		string player_data = Json.Serialize(GameManager.Player.AsData());
		Debug.Log(player_data);
	}

	public void ShowAchievements(GameObject go) {
		ServiceLocator.GetService<IGameCenterService>(false).ShowAchievements();
	}

	public void GetLeaderboard(GameObject go) {
		// Asynchronous request; the result or the error text is delivered to one of the two
		// callbacks below and only logged.
		GameManager.Player.LeaderboardManager().GetLeaderboard("top_players", OnLeaderboard, OnLeaderboardError);
	}

	private void OnLeaderboard(LeaderboardInstance board) {
		GameLog.LogAlways(board);

	}

	private void OnLeaderboardError(string text) {
		GameLog.LogAlways(text);
	}

	public void CrashGame(GameObject go) {
		// Calls a method through a null local, so the handler ends with a NullReferenceException.
		BaseCardInstance foo = null;
		foo.GetName();
	}

	public void ShowGCLeaderboard(GameObject go) {
		// The leaderboard id comes from configuration, with null when the key is absent.
		ServiceLocator.GetService<IGameCenterService>(false).ShowLeaderboard(Configure.GetString("GS_LEADERBOARD_ID1", null));
	}


	// Localization Cheats
	private void OnLocalization(GameObject go) {
		// Hides the main grid and shows the localization grid before Init, which rebuilds the
		// localization buttons on every call.
		cheatsGridContainer.SetActive(false);
		localizationGridContainer.SetActive(true);
		this._localizationSubModule.Init(localizationGridContainer);
	}

	/// <summary>
	/// Holds the helper created in DoStart; each forwarding handler below calls it.
	/// </summary>
	LocalizationCheatsSubModule _localizationSubModule;

	public void OnLocCardButton(GameObject go) {
		this._localizationSubModule.OnLocCardButton(go);
	}
	
	
	public void OnLocPartButton(GameObject go) {
		this._localizationSubModule.OnLocPartButton(go);
	}

	public void OnPromoteAllCards(GameObject go) {
		this._localizationSubModule.OnPromoteAllCards(go);
	}


	public void OnClearAllCards(GameObject go) {
		this._localizationSubModule.OnClearAllCards(go);
	}


	public void OnClearAllParts(GameObject go) {
		this._localizationSubModule.OnClearAllParts(go);
	}

	public void OnShowDlg(GameObject go) {
		// The clicked object's name is the dialog key; an unknown key yields null, so no close
		// timer is started.
		var dlg = this._localizationSubModule.OnShowDialog(go.name);
		if(dlg != null)
		{
			// Starts a close timer for each dialog opened, so several clicks mean several pending
			// closes.
			StartCoroutine(CloseDialog());
		}
	}

	IEnumerator CloseDialog() {
		// After five seconds it closes every open dialog, including ones opened by other clicks
		// during the wait.
		yield return new WaitForSeconds(5.0f);
		GameManager.DialogManager.CloseAll();
	}

	public void DeleteKeyChain(GameObject go){
		var key = NetworkUtils.Instance.AuthorizationTokenKey();
		// Removes the stored authorization token from the platform's secure storage using the key
		// NetworkUtils provides.
		ServiceLocator.GetService<IPlatformService>(false).DeleteFromSafe(key);
	}

	// take a screenshot
	public void TakeScreenShot(GameObject go) {
		// Runs the coroutine through the coroutine service instead of this component's
		// StartCoroutine.
		ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(TakeScreenShot());
	}

	IEnumerator TakeScreenShot()
	{
		// Create a texture the size of the screen, RGB24 format
		Rect rect = new Rect(0,0,Screen.width,Screen.height);
		// Waits for the end of the frame so the frame is fully rendered before ReadPixels copies
		// the screen.
		yield return new WaitForEndOfFrame();
		// RGB24 without mipmaps, so the captured frame is stored uncompressed at full screen size.
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.wrapMode = TextureWrapMode.Clamp;
		texture.filterMode = FilterMode.Point;
		texture.anisoLevel = 0;
		// Read screen contents into the texture
		texture.ReadPixels(rect, 0, 0);
		// Apply uploads the pixels read on the CPU to the GPU; without it the texture would not
		// show them.
		texture.Apply();
		// Shows the capture as a 500 by 400 UI texture under the UI camera on the UI layer;
		// nothing is saved to disk.
		GameObject go = new GameObject();
		UITexture uitex = go.AddComponent<UITexture>();
		uitex.mainTexture = texture;
		go.transform.SetParentWithoutTransforming(UICamera.mainCamera.transform);
		go.layer = LayerMask.NameToLayer("UI");
		uitex.width = 500;
		uitex.height = 400;
	}



	/// <summary>
	/// Builds the localization grids and runs their buttons: card and part batch buttons that
	/// replace the inventory with a slice of prototypes, and dialog buttons that force a named
	/// dialog.
	/// </summary>
	private class LocalizationCheatsSubModule {
		private GameObject localizationGridContainer;

		public LocalizationCheatsSubModule() {
		}
		
		
		/// <summary>
		/// Stores the container, then rebuilds the card, part and dialog grids in that order.
		/// </summary>
		public void Init(GameObject grid) {
			this.localizationGridContainer = grid;
			this.InitLocalizationCards(); 
			this.InitLocalizationParts(); 
			this.InitDialogs();
		}


		/// <summary>
		/// Number of prototypes each batch button covers.
		/// </summary>
		private int localizationBatchSize = 20;
		private void InitLocalizationCards() {
			List<CardPrototype> protoList = GameManager.DataManager.GetCards().Values.ToList();
			// Each grid is found by name under the container's first child.
			GameObject uiGrid = this.localizationGridContainer.transform.GetChild(0).Find("00_CardGrid").gameObject;
			Assert.Test(uiGrid != null, "Assert Failed");
			this.SetLocalizationButtonsInGrid(uiGrid, protoList, "OnLocCardButton");
		}

		private void InitDialogs() {
			GameObject uiGrid = this.localizationGridContainer.transform.GetChild(0).Find("02_DialogGrid").gameObject;
			Assert.Test(uiGrid != null, "Assert Failed");

			
			// The first child serves as the button template; detaching it first keeps the clearing
			// loop from destroying it.
			GameObject template = uiGrid.transform.GetChild(0).gameObject;
			template.transform.parent = null;
			
			// Destroy any old Batch Buttons.
			while(uiGrid.transform.childCount > 0)
			{
				GameObject button = uiGrid.transform.GetChild(0).gameObject;
				button.transform.parent = null;
				// Each button is detached before Destroy because Destroy is deferred to the end of
				// the frame; without this the childCount loop would never end.
				UnityEngine.Object.Destroy(button);
			}

			string funcName = "OnShowDlg";
			// Each call passes the short caption shown on the button and the widget name, which is
			// the key that OnShowDialog matches.
			this.CreateButton(template, uiGrid, "LowMemory", "LowMemory", funcName);
			this.CreateButton(template, uiGrid, "SysError", "SystemError", funcName);
			this.CreateButton(template, uiGrid, "ResetToMainError", "ResetToMainError", funcName);
			this.CreateButton(template, uiGrid, "UnsuppError", "UnsupportedVersionError", funcName);
			this.CreateButton(template, uiGrid, "NoConnect", "NoConnectionDialog", funcName);
			this.CreateButton(template, uiGrid, "UnsuppDevice", "UnsupportedDeviceDialog", funcName);
			this.CreateButton(template, uiGrid, "LowPerf", "LowPerformanceDeviceDialog", funcName);
			this.CreateButton(template, uiGrid, "AdroidResWarn", "AndroidResourceWarningDialog", funcName);
			this.CreateButton(template, uiGrid, "PVPArenaLost", "PVPArenaBattleLost", funcName);
			this.CreateButton(template, uiGrid, "LimLinking", "LimitedLinkingDialog", funcName);
			this.CreateButton(template, uiGrid, "NoInApp", "NoInAppShopDialog", funcName);
			this.CreateButton(template, uiGrid, "AppLeave", "ApplicationLeaveDialog", funcName); 
			this.CreateButton(template, uiGrid, "OutOfEnergy1", "OutOfEnergyDialogOut", funcName); 
			this.CreateButton(template, uiGrid, "OutOfEnergy2", "OutOfEnergyDialogBuy", funcName); 
			this.CreateButton(template, uiGrid, "OutOfSoft1", "OutOfSoftMoneyDialogBuy", funcName); 
			this.CreateButton(template, uiGrid, "OutOfSoft2", "OutOfSoftMoneyDialogOut", funcName); 
			this.CreateButton(template, uiGrid, "OutOfHard", "OutOfHardMoneyDialog", funcName); 
			this.CreateButton(template, uiGrid, "OutOfPVPMoney", "OutOfPVPMoneyDialog", funcName); 
			this.CreateButton(template, uiGrid, "SoulBoundWarn", "SoulboundWarningDialog", funcName);
			this.CreateButton(template, uiGrid, "SpaceMaxed1", "SpaceMaxedOutDialogParts", funcName);
			this.CreateButton(template, uiGrid, "SpaceMaxed2", "SpaceMaxedOutDialogCards", funcName);
			this.CreateButton(template, uiGrid, "InvInvent", "InvalidInventoryCountDialog", funcName); 
			this.CreateButton(template, uiGrid, "ShieldWarn", "ShieldsActiveWarningDialog", funcName);
			this.CreateButton(template, uiGrid, "BuySpace", "BuySpaceDialog", funcName);
			this.CreateButton(template, uiGrid, "AddSpace", "AddMoreSpaceDialog", funcName);
			this.CreateButton(template, uiGrid, "LeaderErr", "LeaderboardErrorDialog", funcName); 
			this.CreateButton(template, uiGrid, "AppQuit", "ApplicationQuitDialog", funcName);
			this.CreateButton(template, uiGrid, "ShieldRepl", "ShieldsReplaceWarningDialog", funcName);
			this.CreateButton(template, uiGrid, "Overtap", "OvertapDialog", funcName);

			// The template is destroyed only after every clone has been made from it.
			UnityEngine.Object.Destroy(template);

			// Reposition lays out the new buttons in the grid.
			UIGrid attachedGrid = uiGrid.GetComponent<UIGrid>();
			attachedGrid.Reposition();
		}


		private void InitLocalizationParts() { 
			List<PartPrototype> protoList = GameManager.DataManager.GetParts().Values.ToList();
			GameObject uiGrid = this.localizationGridContainer.transform.GetChild(0).Find("01_PartGrid").gameObject;
			Assert.Test(uiGrid != null, "Assert Failed");
			this.SetLocalizationButtonsInGrid(uiGrid, protoList, "OnLocPartButton");
		}


		/// <summary>
		/// Splits the list into batches of localizationBatchSize, one button each: for 45 items,
		/// remainder is 5 and numBatches is 2 + 1 = 3, covering 0-19, 20-39 and 40-44; an empty
		/// list produces no buttons.
		/// </summary>
		private void SetLocalizationButtonsInGrid<T>(GameObject uiGrid, List<T> proList, string functionName) {
			int listCount = proList.Count;
			int remainder = listCount % localizationBatchSize;
			
			int numBatches = (listCount / localizationBatchSize) + (remainder == 0 ? 0 : 1);

			// Same template detach and clearing as InitDialogs.
			GameObject template = uiGrid.transform.GetChild(0).gameObject;
			template.transform.parent = null;

			// Destroy any old Batch Buttons.
			while(uiGrid.transform.childCount > 0)
			{
				GameObject button = uiGrid.transform.GetChild(0).gameObject;
				button.transform.parent = null;
				UnityEngine.Object.Destroy(button);
			}
			
			
			// Instantiate new Batch Buttons.
			for(int index = 0; index < numBatches; index++)
			{

				GameObject batchButton = NGUITools.AddChild(uiGrid, template);
				int startIndex = index * localizationBatchSize;
				// Only the last batch is shortened, and only when the count is not a multiple of
				// the batch size.
				int batchCount = (index == numBatches-1 && remainder != 0) ? remainder : localizationBatchSize;
				int endIndex = startIndex + batchCount - 1;
				string btnText = "" + startIndex + " : " + endIndex;
				// Pads indices below ten to two digits, so index 3 is named "03" and index 12 is
				// named "12".
				string btnName = (index < 10 ? "0" : "") + index; 
				// Encodes "start:count", for example "40:5", which OnLocCardButton and
				// OnLocPartButton split at the colon.
				string widgetName = "" + startIndex + ":" + batchCount;
				batchButton.name = btnName;
				this.SetButton(batchButton, btnText, widgetName, functionName);
			}
			
			
			UIGrid attachedGrid = uiGrid.GetComponent<UIGrid>();
			attachedGrid.Reposition();
			// Destroyed after Reposition, since the detached template is no longer a child of the
			// grid.
			UnityEngine.Object.Destroy(template);
		}


		private void CreateButton(GameObject template, GameObject parent, string text, string widgetName, string funcName) {
			GameObject  go = NGUITools.AddChild(parent, template);
			this.SetButton(go, text, widgetName, funcName);
		}



		/// <summary>
		/// Takes the first controller, message sender and label found in the clone or its children.
		/// </summary>
		private void SetButton(GameObject go, string text, string widgetName, string funcName) {
			ButtonWidgetController bwc = go.GetComponentInChildren<ButtonWidgetController>();
			UIButtonMessage bm = go.GetComponentInChildren<UIButtonMessage>();
			UILabel ul = go.GetComponentInChildren<UILabel>();

			ul.text = text;
			// The widget name goes on the controller's object, not on the clone itself, and is the
			// name that the click handlers read.
			bwc.gameObject.name = widgetName;
			// The message sender invokes this function name when the button is clicked.
			bm.functionName = funcName;
		}



		public void OnPromoteAllCards(GameObject go) { 
			GameLog.Log("[Cheats] Clicked OnPromoteAllCards ", "DEFAULT");
			GameManager.TransactionManager.QueueTransaction(new AdminPromoteAllCardsTransaction());
		}


		
		/// <summary>
		/// Sells all cards first, then queues the add, so the queue order leaves only the chosen
		/// slice in the inventory.
		/// </summary>
		public void OnLocCardButton(GameObject go) {
			GameManager.TransactionManager.QueueTransaction(new AdminSellAllCardsTransaction());
			// Parses the widget name: "40:5" gives start 40 and count 5.
			int startIndex = Convert.ToInt32(go.name.Substring(0, go.name.IndexOf(':')));
			int batchCount = Convert.ToInt32(go.name.Substring(go.name.IndexOf(':')+1));
			// Takes the slice from the prototype dictionary's values in the same order used when
			// the buttons were built.
			List<CardPrototype> protoList = GameManager.DataManager.GetCards().Values.ToList().GetRange(startIndex, batchCount);
			GameManager.TransactionManager.QueueTransaction(new AdminAddCardsTransaction(protoList));
			GameLog.Log("[Cheats] Clicked OnLocCardButton from: " + startIndex + " count: " + batchCount, "DEFAULT");
		}



		/// <summary>
		/// Same flow as OnLocCardButton, but for parts.
		/// </summary>
		public void OnLocPartButton(GameObject go) {
			GameManager.TransactionManager.QueueTransaction(new AdminSellAllPartsTransaction());
			int startIndex = Convert.ToInt32(go.name.Substring(0, go.name.IndexOf(':')));
			int batchCount = Convert.ToInt32(go.name.Substring(go.name.IndexOf(':')+1));
			List<PartPrototype> protoList = GameManager.DataManager.GetParts().Values.ToList().GetRange(startIndex, batchCount);
			GameManager.TransactionManager.QueueTransaction(new AdminAddPartsTransaction(protoList));
			GameLog.Log("[Cheats] Clicked OnLocPartButton from: " + startIndex + " count: " + batchCount, "DEFAULT");
		}


		public void OnClearAllCards(GameObject go) {
			GameLog.Log("[Cheats] Clicked OnClearAllCards ", "DEFAULT");
			GameManager.TransactionManager.QueueTransaction(new AdminSellAllCardsTransaction());
		}


		public void OnClearAllParts(GameObject go) {
			GameLog.Log("[Cheats] Clicked OnClearAllParts ", "DEFAULT");
			GameManager.TransactionManager.QueueTransaction(new AdminSellAllPartsTransaction());
		}



		/// <summary>
		/// Maps the dialog key to a dialog type and forces it open; the OutOf and SpaceMaxed keys
		/// also set a variant, and an unmatched key returns null.
		/// </summary>
		public BaseGameDialog OnShowDialog(string dialogName) {
			BaseGameDialog dlg = null;
			GameLog.Log("[Cheats] Clicked OnShowDialog " + dialogName, "DEFAULT");
			if(dialogName == "LowMemory"){
				dlg = GameManager.DialogManager.ForceDialog<LowMemoryWarningDialog>();
			}
			else if(dialogName == "SystemError"){
				dlg = GameManager.DialogManager.ForceDialog<SystemErrorDialog>();
			}
			else if(dialogName == "ResetToMainError"){
				dlg = GameManager.DialogManager.ForceDialog<ResetToMainErrorDialog>();
			}
			else if(dialogName == "UnsupportedVersionError"){
				dlg = GameManager.DialogManager.ForceDialog<UnsupportedClientVersionDialog>();
			}
			else if(dialogName == "NoConnectionDialog"){
				dlg = GameManager.DialogManager.ForceDialog<NoConnectionDialog>();
			}
			else if(dialogName == "UnsupportedDeviceDialog"){
				dlg = GameManager.DialogManager.ForceDialog<UnsupportedDeviceDialog>();
			}
			else if(dialogName == "LowPerformanceDeviceDialog"){
				dlg = GameManager.DialogManager.ForceDialog<LowPerformanceDeviceDialog>();
			}
			else if(dialogName == "AndroidResourceWarningDialog"){
				dlg = GameManager.DialogManager.ForceDialog<AndroidResourceWarningDialog>();
			}
			else if(dialogName == "PVPArenaBattleLost"){
				dlg = GameManager.DialogManager.ForceDialog<PVPArenaBattleLostDialog>();
			}
			else if(dialogName == "LimitedLinkingDialog"){
				dlg = GameManager.DialogManager.ForceDialog<LimitedLinkingDialog>();
			}
			else if(dialogName == "NoInAppShopDialog"){
				dlg = GameManager.DialogManager.ForceDialog<NoInAppShopDialog>();
			}
			else if(dialogName == "ApplicationLeaveDialog"){
				dlg = GameManager.DialogManager.ForceDialog<ApplicationLeaveDialog>();
			}
			else if(dialogName == "OutOfEnergyDialogOut"){
				OutOfEnergyDialog itdlg  = GameManager.DialogManager.ForceDialog<OutOfEnergyDialog>();
				// Key suffix "Out" selects the OutOfX variant and "Buy" selects the Buy variant.
				itdlg.SetType(OutOfXType.OutOfX);
				dlg = itdlg;
			}
			else if(dialogName == "OutOfEnergyDialogBuy"){
				OutOfEnergyDialog itdlg  = GameManager.DialogManager.ForceDialog<OutOfEnergyDialog>();
				itdlg.SetType(OutOfXType.Buy);
				dlg = itdlg;
			}
			else if(dialogName == "OutOfSoftMoneyDialogBuy"){
				OutOfSoftMoneyDialog itdlg  = GameManager.DialogManager.ForceDialog<OutOfSoftMoneyDialog>();
				itdlg.SetType(OutOfXType.Buy);
				dlg = itdlg;
			}
			else if(dialogName == "OutOfSoftMoneyDialogOut"){
				OutOfSoftMoneyDialog itdlg  = GameManager.DialogManager.ForceDialog<OutOfSoftMoneyDialog>();
				itdlg.SetType(OutOfXType.OutOfX);
				dlg = itdlg;
			}
			else if(dialogName == "OutOfHardMoneyDialog"){
				OutOfHardMoneyDialog itdlg  = GameManager.DialogManager.ForceDialog<OutOfHardMoneyDialog>();
				// Uses a fixed amount so the dialog has a value to display.
				itdlg.SetAmountRequired(9999);
				dlg = itdlg;
			}
			else if(dialogName == "OutOfPVPMoneyDialog"){
				dlg = GameManager.DialogManager.ForceDialog<OutOfPVPMoneyDialog>();
			}
			else if(dialogName == "SoulboundWarningDialog"){
				SoulboundWarningDialog itdlg  = GameManager.DialogManager.ForceDialog<SoulboundWarningDialog>();
				dlg = itdlg;
			}
			else if(dialogName == "SpaceMaxedOutDialogParts"){
				SpaceMaxedOutDialog itdlg  = GameManager.DialogManager.ForceDialog<SpaceMaxedOutDialog>();
				// The Parts and Cards keys open the same dialog type with a different space type.
				itdlg.SetType(SpaceType.Parts);
				dlg = itdlg;
			}
			else if(dialogName == "SpaceMaxedOutDialogCards"){
				SpaceMaxedOutDialog itdlg  = GameManager.DialogManager.ForceDialog<SpaceMaxedOutDialog>();
				itdlg.SetType(SpaceType.Cards);
				dlg = itdlg;
			}
			else if(dialogName == "InvalidInventoryCountDialog"){
				dlg = GameManager.DialogManager.ForceDialog<InvalidInventoryCountDialog>();
			}
			else if(dialogName == "ShieldsActiveWarningDialog"){
				dlg = GameManager.DialogManager.ForceDialog<ShieldsActiveWarningDialog>();
			}
			else if(dialogName == "BuySpaceDialog"){
				dlg = GameManager.DialogManager.ForceDialog<BuySpaceDialog>();
			}
			else if(dialogName == "AddMoreSpaceDialog"){
				dlg = GameManager.DialogManager.ForceDialog<AddMoreSpaceDialog>();
			}
			else if(dialogName == "LeaderboardErrorDialog"){
				dlg = GameManager.DialogManager.ForceDialog<LeaderboardErrorDialog>();
			}
			else if(dialogName == "ApplicationQuitDialog"){
				dlg = GameManager.DialogManager.ForceDialog<ApplicationQuitDialog>();
			}
			else if(dialogName == "ShieldsReplaceWarningDialog"){
				dlg = GameManager.DialogManager.ForceDialog<ShieldsReplaceWarningDialog>();
			}
			else if(dialogName == "OvertapDialog"){
				dlg = GameManager.DialogManager.ForceDialog<OvertapDialog>();
			}

			return dlg;
		}


		

	}
}

/// <summary>
/// Scene context for the cheats screen, which uses the main scene and the shared CheatsSceneManager
/// instance.
/// </summary>
public class CheatsState : SceneContext {
	public override SceneContextId ContextId {
		get {
			return SceneContextId.Cheats;
		}
	}

	public override string SceneName {
		get {
			return "MainScene";
		}
	}

	public override ISceneManager SceneManager {
		get {
			// Returns null if CheatsSceneManager has not awoken yet.
			return CheatsSceneManager.Instance;
		}
	}

	public override void EnterState(SceneContextId previousContext) {
		// Entering the state sets the title and shows the main cheats grid.
		TitleBar.SetText("Cheats",null,false);
		CheatsSceneManager.Instance.cheatsGridContainer.SetActive(true);
	}

	/// <summary>
	/// Back from the main grid goes to settings; back from the localization grid returns to the
	/// main grid. Both cases report the back press as handled.
	/// </summary>
	public override bool HandleBackButton() {
		if(CheatsSceneManager.Instance.cheatsGridContainer.activeSelf)
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new SettingsState()));
		else {
			CheatsSceneManager.Instance.cheatsGridContainer.SetActive(true);
			CheatsSceneManager.Instance.localizationGridContainer.SetActive(false);
		}
		return true;
	}
}
