/*
 * Starts the game through StartupTests' helpers under different settings and checks which platform
 * services the start-up registers, and of which type. It then sends device callbacks to the info
 * manager's object by SendMessage and reads their effect on services, sound and screen. It also
 * calls the cheats screen's actions directly and runs the in-game test runner over RunnerCase,
 * which holds one passing and one failing test.
 */
using Cytera.Core;
using SharpUnit;
using UnityEngine;
using Xunit;
using static Cytera.Tests.StartupTests;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// The platform's services as the start-up chain registers them under their settings, the device's callbacks on the
/// info manager, the cheats scene and the in-game test runner.
/// </summary>
public class PlatformTests
{
    private static void OpenSettings()
    {
        // Settings opens by event rather than by tap. The wait is for the scene manager to exist
        // with its container active, then half a second to settle.
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new SettingsState()));
        RunUntil(() => SettingsSceneManager.Instance != null && SettingsSceneManager.Instance.SceneContainer.activeSelf);
        EngineLoop.RunSeconds(0.5f);
    }

    /// <summary>What the device sends to the game's callback object.</summary>
    private static void Native(string callback, string message)
    {
        // SendMessage calls the named method on the info manager's object the way the device does.
        // The half second lets the effect reach the game before the checks.
        GameObject.Find(InfoManager.INFO_MANAGER_OBJECT_NAME).SendMessage(callback, message);
        EngineLoop.RunSeconds(0.5f);
    }

    [Fact]
    public void PlatformServiceGivesTheClientVersionAndAnswersNativeDialogs()
    {
        Started();
        IPlatformService platform = ServiceLocator.GetService<IPlatformService>();
        Assert.IsType<PlatformService>(platform);
        Assert.Equal(platform.GetVersion(), NetworkUtils.Instance.ClientVersion);

        // This stays null until the callback arrives; a message of 1 must answer true.
        bool? right = null;
        platform.ShowNativeDialog("Title", "Body", "No", "Yes", answer => right = answer);
        Native("NativeDialogCallback", "1");
        Assert.True(right);
    }

    [Fact]
    public void FacebookLoginThroughTheSimulatePlatformChangesTheSettingsButton()
    {
        Started(30, null, true, ("FACEBOOK", true));
        OpenSettings();
        // With FACEBOOK on, the login button in settings must end with the button showing it
        // connected.
        Tap("facebookButton/Container/OriginPrefab(Clone)/_Button");
        WaitFor("Facebook: connected");

        IFacebookService facebook = ServiceLocator.GetService<IFacebookService>();
        Assert.Equal("100000000000001", facebook.GetId());
        // The login links the account; offline there is no server to link it with.
        Assert.NotNull(ScreenText.Find("LinkExternalNetworkErrorDialog"));

        facebook.Logout();
        // After logout the button reads plain Facebook again, and the service reports no login.
        WaitFor("Facebook");
        Assert.False(facebook.IsLoggedIn());
    }

    [Fact]
    public void AChildGetsNoFacebookAndNoAdsAndAdsWaitForTheKillSwitch()
    {
        // With 10 as the first argument, the start registers neither service although both
        // settings are on, and settings shows no login button.
        Started(10, null, true, ("FACEBOOK", true), ("BURSTLY", true), ("KILLSWITCH_BURSTLY", 0));
        Assert.False(ServiceLocator.Exist<IFacebookService>());
        Assert.False(ServiceLocator.Exist<IBurstlyService>());
        OpenSettings();
        Assert.Null(ScreenText.Find("facebookButton"));

        // At 30, with ads on but KILLSWITCH_BURSTLY not set to 0, the ads service is still not
        // registered.
        Started(30, null, true, ("BURSTLY", true));
        Assert.False(ServiceLocator.Exist<IBurstlyService>());
    }

    [Fact]
    public void GameServicesStartSignedOutAndTheSignInCallbackShowsTheirButtons()
    {
        Started(30, null, true, ("GAME_CENTER", true));
        IGameCenterService games = ServiceLocator.GetService<IGameCenterService>();
        Assert.IsType<GameCenterService>(games);
        // Game services start signed out, so settings hides the achievements button until the
        // login callback.
        Assert.False(games.IsUserAuthenticated());
        OpenSettings();
        Assert.Null(ScreenText.Find("achievementButton"));

        Native("GameCenterCallback", "login");
        Assert.NotNull(ScreenText.Find("achievementButton"));
    }

    [Fact]
    public void AdsStartInTheChainAndOneInterstitialShowsAtATime()
    {
        int interstitials = 0;
        Started(30, null, true, ("BURSTLY", true), ("KILLSWITCH_BURSTLY", 0), ("BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID", "pregame"), ("TAPJOY", true));
        // Counts each interstitial event the game raises after the start.
        GameManager.AddListener<BurstlyInterstitialEvent>(evt => { interstitials++; return false; });
        IBurstlyService ads = ServiceLocator.GetService<IBurstlyService>();
        Assert.IsType<BurstlyService>(ads);
        // The pregame interstitial is asked for a few seconds after the start.
        EngineLoop.RunSeconds(5f);
        Assert.Equal(1, interstitials);

        // After the callback ending in 4, a further ShowInterstitial raises no new event. After
        // the one ending in 8, the service reports that nothing is visible.
        Native("BurstlyCallback", "Interstitial:pregame|4");
        ads.ShowInterstitial("pregame");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(1, interstitials);
        Native("BurstlyCallback", "Interstitial:pregame|8");
        Assert.False(ads.IsBurstlyVisible());

        // The view-opened and view-closed callbacks for offers switch the info manager's
        // visibility on and off.
        Native("ViewOpened", "offers");
        Assert.True(GameManager.InfoManager.IsTapjoyVisible());
        Native("ViewClosed", "offers");
        Assert.False(GameManager.InfoManager.IsTapjoyVisible());
    }

    [Fact]
    public void TheThirdMemoryWarningOpensItsDialogUnpluggedHeadphonesMuteAndThePushTokenIsKept()
    {
        Started();
        // The dialog waits for the world data's time since the start.
        EngineLoop.RunSeconds(GameManager.DataManager.GetPropAsFloat("MemoryWarningDialogWaitTime"));
        // Two low-memory callbacks leave no dialog; only the third opens it.
        Native("MemoryWarningCallback", "low");
        Native("MemoryWarningCallback", "low");
        Assert.Null(ScreenText.Find("LowMemoryWarningDialog"));
        Native("MemoryWarningCallback", "low");
        Assert.NotNull(ScreenText.Find("LowMemoryWarningDialog"));

        // An audio device callback of 0 brings the music volume to 0.
        Native("AudioDeviceCallback", "0");
        Assert.Equal(0f, GameManager.SoundManager.GetMusicVolume());

        // The push service's token goes to the server with the age gate's answer.
        Native("UrbanAirshipCallback", "token-1");
        Assert.Equal("token-1", NetworkUtils.Instance.DeviceToken);
    }

    [Fact]
    public void CheatsChangeThePlayersDataAndBuy1EndsUnpaid()
    {
        Started(30, null, true, ("DEVELOPERS_TOOLS", true));
        OpenSettings();
        Tap("playerProfileButton/Container/OriginPrefab(Clone)/_Button");
        RunUntil(() => CheatsSceneManager.Instance != null && CheatsSceneManager.Instance.SceneContainer.activeSelf);
        Player player = GameManager.Player;
        CurrencyManager money = player.CurrencyManager();
        int level = player.Level;
        int cardLevel = player.InventoryManager().GetCards()[0].Level;

        CheatsSceneManager cheats = CheatsSceneManager.Instance;
        // The cheats are called directly with null instead of being tapped. Afterwards the soft,
        // hard and pvp money must read 5500, 275 and 10.
        cheats.GetRich(null);
        cheats.LevelUp(null);
        cheats.OnPromoteAllCards(null);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new[] { 5500, 275, 10 }, new[] { money.SoftMoney, money.HardMoney, money.PvpMoney });
        Assert.Equal(level + 1, player.Level);
        Assert.True(player.InventoryManager().GetCards()[0].Level > cardLevel);

        EnergyManager energy = player.EnergyManager();
        // Energy is drained to zero first, so the refill must show as a rise to the maximum.
        energy.Modify(-energy.CurrentEnergy);
        cheats.RefillEnergy(null);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(energy.MaxEnergy, energy.CurrentEnergy);

        // Buy1 ends on the dialog saying there is no in-app shop, and hard money stays at 275.
        cheats.Buy1(null);
        EngineLoop.RunSeconds(1f);
        Assert.NotNull(ScreenText.Find("NoInAppShopDialog"));
        Assert.Equal(275, money.HardMoney);
    }

    /// <summary>
    /// The runner's report of 2 run and 1 failed comes from these two tests: Passes has an empty
    /// body and Fails throws TestException.
    /// </summary>
    public class RunnerCase : TestCase
    {
        [UnitTest]
        public void Passes()
        {
        }

        [UnitTest]
        public void Fails()
        {
            throw new TestException("the expected failure");
        }
    }

    [Fact]
    public void TheInGameTestRunnerRunsTheTestCasesAndReportsTheirFailures()
    {
        EngineLoop.Reset();
        // The runner's scene root is created and one frame is run inside Logged, so the report and
        // the failure's message are captured in the log.
        string log = Logged(() =>
        {
            EngineLoop.CreateSceneRoot("TestRunner", typeof(Unity3D_TestRunner));
            EngineLoop.Frame();
        });
        Assert.Contains("the expected failure", log);
        Assert.Contains("2 run, 1 failed", log);
    }
}
