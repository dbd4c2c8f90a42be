using System;
using System.IO;
using Cytera.Core;
using SharpUnit;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// The platform's services as the start-up chain registers them under their settings, the device's callbacks on the
/// info manager, the cheats scene and the in-game test runner.
/// </summary>
public class PlatformTests
{
    /// <summary>
    /// A device that answered the age gate with that age, the settings given over the preset as the start's --set gives
    /// them, the start-up chain completed.
    /// </summary>
    private static void StartGame(int age, params (string Key, object Value)[] settings)
    {
        Settings.Values.Clear();
        foreach ((string key, object value) in settings)
        {
            Settings.Values[key] = value;
        }
        StartupTests.StartGame(age, new Settings(new ConfigLocal()));
        StartupTests.RunUntil(() => GameManager.Instance != null && GameManager.IsInitialized);
    }

    private static void OpenSettings()
    {
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new SettingsState()));
        StartupTests.RunUntil(() => SettingsSceneManager.Instance != null && SettingsSceneManager.Instance.SceneContainer.activeSelf);
        EngineLoop.RunSeconds(0.5f);
    }

    /// <summary>What the device sends to the game's callback object.</summary>
    private static void Native(string callback, string message)
    {
        GameObject.Find(InfoManager.INFO_MANAGER_OBJECT_NAME).SendMessage(callback, message);
        EngineLoop.RunSeconds(0.5f);
    }

    [Fact]
    public void PlatformServiceGivesTheClientVersionAndAnswersNativeDialogs()
    {
        StartGame(30);
        IPlatformService platform = ServiceLocator.GetService<IPlatformService>();
        Assert.IsType<PlatformService>(platform);
        Assert.Equal(platform.GetVersion(), NetworkUtils.Instance.ClientVersion);

        bool? right = null;
        platform.ShowNativeDialog("Title", "Body", "No", "Yes", answer => right = answer);
        Native("NativeDialogCallback", "1");
        Assert.True(right);
    }

    [Fact]
    public void FacebookLoginThroughTheSimulatePlatformChangesTheSettingsButton()
    {
        StartGame(30, ("FACEBOOK", true));
        OpenSettings();
        StartupTests.Tap("facebookButton/Container/OriginPrefab(Clone)/_Button");
        StartupTests.RunUntil(() => ScreenText.Find("Facebook: connected") != null);

        IFacebookService facebook = ServiceLocator.GetService<IFacebookService>();
        Assert.Equal("100000000000001", facebook.GetId());
        // The login links the account; offline there is no server to link it with.
        Assert.NotNull(ScreenText.Find("LinkExternalNetworkErrorDialog"));

        facebook.Logout();
        StartupTests.RunUntil(() => ScreenText.Find("Facebook") != null);
        Assert.False(facebook.IsLoggedIn());
    }

    [Fact]
    public void AChildGetsNoFacebookAndNoAdsAndAdsWaitForTheKillSwitch()
    {
        StartGame(10, ("FACEBOOK", true), ("BURSTLY", true), ("KILLSWITCH_BURSTLY", 0));
        Assert.False(ServiceLocator.Exist<IFacebookService>());
        Assert.False(ServiceLocator.Exist<IBurstlyService>());
        OpenSettings();
        Assert.Null(ScreenText.Find("facebookButton"));

        StartGame(30, ("BURSTLY", true));
        Assert.False(ServiceLocator.Exist<IBurstlyService>());
    }

    [Fact]
    public void GameServicesStartSignedOutAndTheSignInCallbackShowsTheirButtons()
    {
        StartGame(30, ("GAME_CENTER", true));
        IGameCenterService games = ServiceLocator.GetService<IGameCenterService>();
        Assert.IsType<GameCenterService>(games);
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
        StartGame(30, ("BURSTLY", true), ("KILLSWITCH_BURSTLY", 0), ("BURSTLY_PREGAME_INTERSTITIAL_ZONE_ID", "pregame"), ("TAPJOY", true));
        GameManager.AddListener<BurstlyInterstitialEvent>(evt => { interstitials++; return false; });
        IBurstlyService ads = ServiceLocator.GetService<IBurstlyService>();
        Assert.IsType<BurstlyService>(ads);
        // The pregame interstitial is asked for a few seconds after the start.
        EngineLoop.RunSeconds(5f);
        Assert.Equal(1, interstitials);

        Native("BurstlyCallback", "Interstitial:pregame|4");
        ads.ShowInterstitial("pregame");
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(1, interstitials);
        Native("BurstlyCallback", "Interstitial:pregame|8");
        Assert.False(ads.IsBurstlyVisible());

        Native("ViewOpened", "offers");
        Assert.True(GameManager.InfoManager.IsTapjoyVisible());
        Native("ViewClosed", "offers");
        Assert.False(GameManager.InfoManager.IsTapjoyVisible());
    }

    [Fact]
    public void TheThirdMemoryWarningOpensItsDialogUnpluggedHeadphonesMuteAndThePushTokenIsKept()
    {
        StartGame(30);
        // The dialog waits for the world data's time since the start.
        EngineLoop.RunSeconds(GameManager.DataManager.GetPropAsFloat("MemoryWarningDialogWaitTime"));
        Native("MemoryWarningCallback", "low");
        Native("MemoryWarningCallback", "low");
        Assert.Null(ScreenText.Find("LowMemoryWarningDialog"));
        Native("MemoryWarningCallback", "low");
        Assert.NotNull(ScreenText.Find("LowMemoryWarningDialog"));

        Native("AudioDeviceCallback", "0");
        Assert.Equal(0f, GameManager.SoundManager.GetMusicVolume());

        // The push service's token goes to the server with the age gate's answer.
        Native("UrbanAirshipCallback", "token-1");
        Assert.Equal("token-1", NetworkUtils.Instance.DeviceToken);
    }

    [Fact]
    public void CheatsChangeThePlayersDataAndBuy1EndsUnpaid()
    {
        StartGame(30, ("DEVELOPERS_TOOLS", true));
        OpenSettings();
        StartupTests.Tap("playerProfileButton/Container/OriginPrefab(Clone)/_Button");
        StartupTests.RunUntil(() => CheatsSceneManager.Instance != null && CheatsSceneManager.Instance.SceneContainer.activeSelf);
        Player player = GameManager.Player;
        CurrencyManager money = player.CurrencyManager();
        int level = player.Level;
        int cardLevel = player.InventoryManager().GetCards()[0].Level;

        CheatsSceneManager cheats = CheatsSceneManager.Instance;
        cheats.GetRich(null);
        cheats.LevelUp(null);
        cheats.OnPromoteAllCards(null);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new[] { 5500, 275, 10 }, new[] { money.SoftMoney, money.HardMoney, money.PvpMoney });
        Assert.Equal(level + 1, player.Level);
        Assert.True(player.InventoryManager().GetCards()[0].Level > cardLevel);

        EnergyManager energy = player.EnergyManager();
        energy.Modify(-energy.CurrentEnergy);
        cheats.RefillEnergy(null);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(energy.MaxEnergy, energy.CurrentEnergy);

        cheats.Buy1(null);
        EngineLoop.RunSeconds(1f);
        Assert.NotNull(ScreenText.Find("NoInAppShopDialog"));
        Assert.Equal(275, money.HardMoney);
    }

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
        StringWriter log = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(log);
        try
        {
            EngineLoop.CreateSceneRoot("TestRunner", typeof(Unity3D_TestRunner));
            EngineLoop.Frame();
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("the expected failure", log.ToString());
        Assert.Contains("2 run, 1 failed", log.ToString());
    }
}
