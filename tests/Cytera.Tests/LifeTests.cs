/*
 * Plays the game through its menus with StartupTests' helpers, which start the game, tap, wait and
 * read the screen. Each test begins at the world select from a new or a kept save, with settings
 * laid over a preset. The tests check what outlives a quit or a restart and how onboarding quests
 * hold the input. They also cover when messages of the day show, which reminders a pause schedules
 * and when a resume restarts. The rest cover where analytics events go and how error dialogs lead
 * back through the restart chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;
using Xunit;
using static Cytera.Tests.StartupTests;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// The game's life cycle and its menus: settings, onboarding quests, messages of the day, reminders, analytics, suspend
/// and resume, restart and errors.
/// </summary>
public class LifeTests
{
    /// <summary>The main menus (ToMain with the settings given over the preset) at the world select.</summary>
    private static void ToWorldSelect(IConfigFile preset = null, bool newDevice = true, params (string Key, object Value)[] settings)
    {
        ToMain(30, preset, newDevice, settings);
        // ToMain can return before the world chooser is up, so the wait is on the current context
        // and then one more second to let it settle.
        RunUntil(() => SceneContextManager.CurrentContent?.ContextId == SceneContext.SceneContextId.WorldChooser);
        EngineLoop.RunSeconds(1f);
    }

    private static void OpenSettings()
    {
        // Settings opens from the world select's b_Other button; the half second lets the screen
        // finish showing before the next tap.
        Tap("b_Other");
        RunUntil(() => SceneContextManager.CurrentContent.ContextId == SceneContext.SceneContextId.Settings);
        EngineLoop.RunSeconds(0.5f);
    }

    /// <summary>The start screen again, after the restart chain.</summary>
    private static void RunUntilRestarted()
    {
        // Both checks are needed: the restart scene is loaded before its start screen appears, and
        // the start screen is what the tests tap next.
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_RESTART && ScreenText.Find("StartScreen") != null);
    }

    [Fact]
    public void ASliderIsSavedAndBackAfterTheProgramRestarts()
    {
        ToWorldSelect();
        OpenSettings();
        // One tap moves the sound slider to 0.5, and the value is in PlayerPrefs at once, before
        // the program quits.
        Tap("soundSlider");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("PLAYER_SETTINGS_SOUND_VOLUME"));
        EngineLoop.Quit();

        // The second start, with newDevice false, still finds 0.5 on the sound slider, while the
        // untouched music slider reads 0.
        ToWorldSelect(newDevice: false);
        OpenSettings();
        Assert.Equal(0.5f, ScreenText.Find("soundSlider").GetComponent<DiscreteSlider>().value);
        Assert.Equal(0f, ScreenText.Find("musicSlider").GetComponent<DiscreteSlider>().value);
    }

    [Fact]
    public void ChoosingALanguageRestartsTheGameInIt()
    {
        // This test turns DEVELOPERS_TOOLS on. Language followed by OK, with no language picked,
        // must leave the game in settings.
        ToWorldSelect(settings: ("DEVELOPERS_TOOLS", true));
        OpenSettings();
        Tap("Language");
        Tap("OK");
        EngineLoop.RunSeconds(1f);
        Assert.Equal(SceneContext.SceneContextId.Settings, SceneContextManager.CurrentContent.ContextId);

        // The finally hands null to OverrideLocale whether or not the checks pass, so the French
        // pick is not left over for the tests that follow.
        try
        {
            Tap("Language-fr_FR");
            Tap("OK");
            RunUntilRestarted();
            Assert.Equal(LocaleData.CULTURE_FRENCH, LocaleData.GetLocaleString());
        }
        finally
        {
            LocaleData.OverrideLocale(null);
        }
    }

    [Fact]
    public void ALinkOpensOnlyWhenThePlayerAgreesToLeave()
    {
        ToWorldSelect();
        OpenSettings();
        // Help refused with No must open nothing. About's support link confirmed with Yes must
        // open exactly one address, counted from the log lines that begin with
        // Application.OpenURL.
        string log = Logged(() =>
        {
            Tap("Help");
            Tap("No");
            Tap("About");
            Tap("supportLink");
            Tap("Yes");
        });
        Assert.Equal(new[] { "Application.OpenURL https://example.com/support" },
            log.Split('\n').Where(line => line.StartsWith("Application.OpenURL")));
    }

    [Fact]
    public void TheFirstOnboardingQuestBlocksInputUntilItsWidgetIsTapped()
    {
        ToWorldSelect();
        // The blocker is taken before the quest's widget shows, so its state can be checked once
        // hoistRoot holds the widget.
        GameObject blocker = GameManager.GlassPaneManager.GetComponentInChildren<GlassPane>().blocker;
        WaitFor("hoistRoot/ButtonHandler");
        Assert.True(blocker.activeSelf);
        // A tap on the glass instead of the widget only gets the quest's hint.
        Tap("blocker");
        WaitFor("Tap the location.");
        Assert.False(GameManager.Player.QuestManager().IsQuestComplete("first_world_view"));

        // Only a tap on the hoisted widget itself completes the quest.
        Tap("hoistRoot/ButtonHandler");
        RunUntil(() => GameManager.Player.QuestManager().IsQuestComplete("first_world_view"));
        // The next quest takes over on the mission screen that the tap opened.
        WaitFor("hoistRoot/easyButton");
        Assert.Equal(SceneContext.SceneContextId.MissionLauncher, SceneContextManager.CurrentContent.ContextId);
    }

    [Fact]
    public void AfterTheFirstMissionTheTutorialHoldsUpContinueOnTheFinalFrameThenTheNextLaunchAndLaterTheHelpersLaunch()
    {
        // Right is the path of the mission complete frame's right-hand button, which pages through
        // its frames.
        const string Right = "_RightButtonAdapter/Container/OriginPrefab(Clone)/_Button";
        ToWorldSelect();
        Tap("hoistRoot/ButtonHandler");
        Tap("hoistRoot/easyButton");
        BattleTests.Fight(() => MissionCompleteFrame.Instance != null);
        // The summary and the rewards go by untouched by the tutorial; it waits for the final frame.
        WaitFor(Right);
        // Each tap moves on one frame. Until the final frame is active, no tutorial button may be
        // hoisted.
        while (!MissionCompleteFrame.Instance.missionFinalFrame.gameObject.activeSelf)
        {
            Assert.Null(ScreenText.Find("hoistRoot/_Button"));
            Tap(Right);
        }
        WaitFor("hoistRoot/_Button");
        Assert.Equal("Continue", ScreenText.Find("hoistRoot/_Button").GetComponentInChildren<UILabel>().text);
        Assert.False(GameManager.Player.QuestManager().IsQuestComplete("prompt_continue"));

        Tap("hoistRoot/_Button");
        RunUntil(() => GameManager.Player.QuestManager().IsQuestComplete("prompt_continue"));
        // Back on the operations, the next step holds up the second mission's Easy.
        WaitFor("hoistRoot/easyButton");
        // The widget the quest service holds for ev1011_easy_button must be the very object the
        // screen shows under hoistRoot.
        Assert.Same(ServiceLocator.GetService<IQuestService>().GetAvailableWidget("ev1011_easy_button"), ScreenText.Find("hoistRoot/easyButton"));

        // The next two missions with a helper each, then the fourth: its steps hint at the helper, then at the launch,
        // and the last waits for the launch's tap.
        foreach (string easy in new[] { "hoistRoot/easyButton", "0002_ev1015/easyButton", "0003_KY_1010/easyButton" })
        {
            Tap(easy);
            Tap("helperCard(Clone)");
            WaitFor("continueButtonWidgetAdapter/Container/OriginPrefab(Clone)/_Button");
            // The fourth mission stops the loop at its continue button, untapped, so that
            // helper_choose is done and helper_launch still waits.
            if (easy.Contains("KY_1010"))
            {
                break;
            }
            Tap("continueButtonWidgetAdapter/Container/OriginPrefab(Clone)/_Button");
            BattleTests.Fight(() => MissionCompleteFrame.Instance != null);
            // At least one tap, then taps until the final frame is active, then one more to leave
            // it.
            do
            {
                Tap(Right);
            }
            while (!MissionCompleteFrame.Instance.missionFinalFrame.gameObject.activeSelf);
            Tap(Right);
        }
        RunUntil(() => ScreenText.Read().Contains("Now start the mission."));
        Assert.True(GameManager.Player.QuestManager().IsQuestComplete("helper_choose"));
        Assert.False(GameManager.Player.QuestManager().IsQuestComplete("helper_launch"));
        Tap("continueButtonWidgetAdapter/Container/OriginPrefab(Clone)/_Button");
        RunUntil(() => GameManager.Player.QuestManager().IsQuestComplete("helper_launch"));
    }

    [Fact]
    public void WithoutOnboardingNoQuestRuns()
    {
        // With onboarding off and five seconds gone, no widget is hoisted and the blocker is off.
        // ButtonHandler is still found at its own place.
        ToWorldSelect(settings: (ConfigConstants.FEATURE_ENABLE_ONBOARDING, false));
        EngineLoop.RunSeconds(5f);
        Assert.Null(ScreenText.Find("hoistRoot/ButtonHandler"));
        Assert.False(GameManager.GlassPaneManager.GetComponentInChildren<GlassPane>().blocker.activeSelf);
        Assert.NotNull(ScreenText.Find("ButtonHandler"));
    }

    [Fact]
    public void AMessageOfTheDayShowsOnceAndItsCallToActionOpensTheStore()
    {
        // With the ConfigRobby preset, the store message shows at the world select, and its button
        // opens the shop.
        ToWorldSelect(new ConfigRobby());
        Tap("Go to store");
        RunUntil(() => SceneContextManager.CurrentContent.ContextId == SceneContext.SceneContextId.Shop);
        // The message counts as run once; going back to the world chooser must not show it a
        // second time.
        Assert.Equal(1, GameManager.Player.MOTDManager().NumberOfTimesExecuted("motd_crates"));

        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectContext()));
        RunUntil(() => SceneContextManager.CurrentContent.ContextId == SceneContext.SceneContextId.WorldChooser);
        EngineLoop.RunSeconds(1f);
        Assert.Null(ScreenText.Find("Go to store"));
    }

    [Fact]
    public void AMessageOfTheDayWaitsForTheMinimumLevelAndItsConditions()
    {
        // MOTD_MINIMUM_LEVEL set to 4 holds the message back even with the preset, and ShowMOTD
        // then reports false.
        ToWorldSelect(new ConfigRobby(), true, ("MOTD_MINIMUM_LEVEL", 4));
        Assert.Null(ScreenText.Find("Go to store"));
        Assert.False(GameManager.Player.MOTDManager().ShowMOTD(MOTDType.Main, false));

        // A new player of level 1 does not meet the message's own level condition.
        ToWorldSelect();
        Assert.Null(GameManager.Player.MOTDManager().GetNext(MOTDType.Main));
    }

    [Fact]
    public void PauseSchedulesTheRemindersAndResumeCancelsThem()
    {
        // Local notifications are on and the suspend limit is an hour, so the short pause below
        // stays within it.
        ToWorldSelect(null, true, ("LOCAL_NOTIFICATION", true), ("RESTART_FROM_SUSPEND_SECS", 3600));
        LocalNotificationService device = (LocalNotificationService)ServiceLocator.GetService<ILocalNotificationService>();
        // Five energy are taken away, so the full-energy reminder has a time to be scheduled for.
        GameManager.Player.EnergyManager().Modify(-5);

        EngineLoop.Pause(true);
        List<string> messages = device.Scheduled.Select(n => n.Value).ToList();
        Assert.Contains("Your crew is waiting for you!", messages);
        Assert.Contains("Your energy is full again!", messages);
        // Five energy come back one an update period, starting with the next.
        long full = GameManager.Player.EnergyManager().NextRechargeMillis() + 4 * GameManager.Player.EnergyManager().UPDATE_FREQUENCY;
        // Example: with the next recharge at T = 1,000,000 ms and UPDATE_FREQUENCY at U = 300,000
        // ms, full is T + 4U = 2,200,000. The reminder's key, taken in seconds, must then lie
        // within a minute of 2,200, that is 2,140 to 2,260.
        Assert.InRange(device.Scheduled.Single(n => n.Value == "Your energy is full again!").Key, full / 1000 - 60, full / 1000 + 60);
        // The shield reminder must not be among those scheduled.
        Assert.DoesNotContain("Your shield is down. Your base can be attacked!", messages);

        // Within the suspend limit the game carries on where it was.
        EngineLoop.Pause(false);
        // Resuming empties the scheduled list, and a second later the game is still at the world
        // chooser.
        Assert.Empty(device.Scheduled);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(SceneContext.SceneContextId.WorldChooser, SceneContextManager.CurrentContent.ContextId);
    }

    [Fact]
    public void ResumeAfterTheSuspendLimitRestartsTheGameToTheStartScreen()
    {
        // Without RESTART_FROM_SUSPEND_SECS, as in the start's preset, any resume is past the limit.
        ToWorldSelect();
        // A pause and an immediate resume still restart the game. A new Player object with the
        // starting 500 soft money shows that the player was loaded again.
        Player before = GameManager.Player;
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        RunUntilRestarted();
        Assert.NotSame(before, GameManager.Player);
        Assert.Equal(500, GameManager.Player.CurrencyManager().SoftMoney);
    }

    [Fact]
    public void ARestartThatClearsTheCachesForgetsTheMessagesOfTheDaySeen()
    {
        ToWorldSelect(new ConfigRobby());
        WaitFor("Go to store");
        // Showing the message writes MOTD_SEEN_DATA; the dialog is closed before the restart is
        // queued.
        Assert.True(PlayerPrefs.HasKey("MOTD_SEEN_DATA"));
        GameManager.DialogManager.CloseAll();

        // RestartSceneContext is given true as its first argument. The test expects this restart
        // to remove MOTD_SEEN_DATA, so the message shows again after the start screen is tapped.
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new RestartSceneContext(true, false)));
        RunUntilRestarted();
        Assert.False(PlayerPrefs.HasKey("MOTD_SEEN_DATA"));
        Tap("StartScreen");
        WaitFor("Go to store");
    }

    [Fact]
    public void AnalyticsEventsReachTheAnalyticsServiceOnlyWhenAnalyticsAreOn()
    {
        // The private static field mInicialised is set to false through reflection before each of
        // the two starts.
        FieldInfo initialised = typeof(GameAnalytics).GetField("mInicialised", BindingFlags.NonPublic | BindingFlags.Static);
        initialised.SetValue(null, false);
        string log = Logged(() => ToWorldSelect(null, true, ("ANALYTICS", true), ("ELVOFEN_ANALYTICS_SERVICE", true)));
        // The first start, with both analytics settings on, must register ELVOFENAnalyticsService
        // and log player_info and onboarding's first_world_view start.
        Assert.IsType<ELVOFENAnalyticsService>(ServiceLocator.GetService<IAnalyticsService>());
        Assert.Contains("[ELVOFENAnalytics] event player_info", log);
        Assert.Contains("context: onboarding, action: start, type: first_world_view}", log);

        initialised.SetValue(null, false);
        // The second start, with default settings, must log nothing from that service.
        log = Logged(() => ToWorldSelect());
        Assert.DoesNotContain("[ELVOFENAnalytics]", log);
    }

    [Fact]
    public void EachErrorEventShowsItsOwnDialogAndTheUnrecoverableErrorsButtonRestartsTheGame()
    {
        ToWorldSelect();
        // Each error is queued, then the test waits until a dialog of its own type exists. All
        // dialogs are then closed with half a second to settle, so the next pair starts with none
        // showing.
        foreach ((AbstractClientErrorEvent error, Type dialog) in new (AbstractClientErrorEvent, Type)[]
        {
            (new ResetToMainErrorEvent("reset", "reset"), typeof(ResetToMainErrorDialog)),
            (new MultipleDevicesError("devices", "devices"), typeof(MultipleDeviceDialog)),
            (new UnsupportedClientVersionError("version", "version"), typeof(UnsupportedClientVersionDialog)),
            (new ServerOnFireError("fire", "fire"), typeof(SystemErrorDialog)),
        })
        {
            GameManager.EventManager.QueueEvent(error);
            RunUntil(() => UnityEngine.Object.FindObjectsOfType(dialog).Length > 0);
            GameManager.DialogManager.CloseAll();
            EngineLoop.RunSeconds(0.5f);
        }

        // The unrecoverable error's detail text must reach the screen. The button on its
        // single-button system error dialog then takes the game through the restart chain.
        GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("Something broke.", "detail: the test broke it"));
        RunUntil(() => ScreenText.Read().Contains("detail: the test broke it"));

        Tap("SystemErrorDialog/ConstructedSingleButtonDialog(Clone)/SingleButtonWidget/Container/OriginPrefab(Clone)/_Button");
        RunUntilRestarted();
    }

    [Fact]
    public void AnErrorDuringTheStartRestartsTheGameFromItsDialog()
    {
        // Offline without the local player file, the player's data is missing.
        StartGame(30, null, true, (ConfigConstants.ALLOW_LOCAL_PLAYER_JSON, false));
        // The missing data shows up as a system error dialog, and its button loads the restart
        // scene.
        RunUntil(() => Showing<SystemErrorDialog>() != null);
        Tap("SystemErrorDialog/ConstructedSingleButtonDialog(Clone)/SingleButtonWidget/Container/OriginPrefab(Clone)/_Button");
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_RESTART);
    }

    [Fact]
    public void WithoutAConnectionTheStartWaitsOnTheNoConnectionDialogUntilTheTestAddressAnswers()
    {
        // A loopback address on a free port with nothing listening, so the forced connection test
        // cannot succeed.
        string address = "http://127.0.0.1:" + FreePort() + "/";
        StartGame(30, null, true, (ConfigConstants.FORCE_CONNECTION_TEST, true), (ConfigConstants.CONNECTION_TEST_ADDRESS, address));
        RunUntil(() => ScreenText.Read().Contains("No connection to the game server."));
        // Five seconds later the game is still not initialised: the start is held on the dialog.
        EngineLoop.RunSeconds(5f);
        Assert.False(GameManager.IsInitialized);

        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add(address);
            server.Start();
            // The listener answers a single request with an empty response, and that one answer is
            // enough for the start to go on.
            server.BeginGetContext(result => server.EndGetContext(result).Response.Close(), null);
            RunUntil(() => GameManager.IsInitialized);
        }
        // Once the start is through, the dialog's text leaves the screen.
        RunUntil(() => !ScreenText.Read().Contains("No connection to the game server."));
    }
}
