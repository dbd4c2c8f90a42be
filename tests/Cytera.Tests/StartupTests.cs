using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// The program's start as the start program runs it: the scene table, the start-up chain, the scene changer; and the
/// setup that the other areas' tests share.
/// </summary>
public class StartupTests
{
    /// <summary>
    /// A new process: a clean engine, settings, services and network state; on a new device no saved PlayerPrefs, else
    /// the PlayerPrefs saved by the last run stay.
    /// </summary>
    internal static void NewProcess(bool newDevice)
    {
        string dir = Path.Combine(Path.GetTempPath(), "cytera-tests");
        if (newDevice && Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
        EngineLoop.PersistentDataPath = dir;
        EngineLoop.Reset();
        typeof(Configure).GetField("_values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Hashtable());
        ((IDictionary)typeof(ServiceLocator).GetField("mServiceMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        typeof(GameManager).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(GameInit).GetField("ran", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(NetworkUtils).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// A new process, the scene table, then the first scene, under the preset (ConfigLocal unless one is given) with the
    /// settings given over it as the start's --set gives them. With an age, the device has answered the age gate before.
    /// </summary>
    internal static void StartGame(int? age = null, IConfigFile preset = null, bool newDevice = true, params (string Key, object Value)[] settings)
    {
        NewProcess(newDevice);
        Settings.Values.Clear();
        foreach ((string key, object value) in settings)
        {
            Settings.Values[key] = value;
        }
        GameManager.ConfigPreset = new Settings(preset ?? new ConfigLocal());
        if (age != null)
        {
            PlayerPrefs.SetInt(DeviceProfileManager.AGE_GATE_PREF_KEY, age.Value);
        }
        SceneTable.Register();
        EngineLoop.LoadScene(GameConstants.SCENE_SPLASH);
    }

    /// <summary>StartGame on a device that answered the age gate, until the start-up chain has completed.</summary>
    internal static void Started(int age = 30, IConfigFile preset = null, bool newDevice = true, params (string Key, object Value)[] settings)
    {
        StartGame(age, preset, newDevice, settings);
        RunUntil(() => GameManager.Instance != null && GameManager.IsInitialized);
    }

    /// <summary>Started, then the start screen tapped and a new player's opening crawl skipped: the main menus follow.</summary>
    internal static void ToMain(int age = 30, IConfigFile preset = null, bool newDevice = true, params (string Key, object Value)[] settings)
    {
        Started(age, preset, newDevice, settings);
        Tap("StartScreen");
        RunUntil(() => Application.loadedLevelName != GameConstants.SCENE_SPLASH);
        if (Application.loadedLevelName == GameConstants.SCENE_CRAWL)
        {
            Input.SetKeyDown(KeyCode.Escape);
        }
    }

    internal static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 30 * 120, "timed out");
            EngineLoop.Frame();
        }
    }

    internal static void WaitFor(string name)
    {
        RunUntil(() => ScreenText.Find(name) != null);
    }

    /// <summary>Once the object is on the screen, the player takes a moment, then taps it.</summary>
    internal static void Tap(string name)
    {
        WaitFor(name);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(ScreenText.Tap(ScreenText.Find(name)));
    }

    /// <summary>The dialog of that type, while it shows.</summary>
    internal static T Showing<T>() where T : BaseGameDialog
    {
        T dialog = GameManager.DialogManager.DialogParent.GetComponentInChildren<T>();
        return dialog != null && dialog.Showing ? dialog : null;
    }

    /// <summary>What the game logs while the action runs.</summary>
    internal static string Logged(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    /// <summary>A loopback port that nothing listens on.</summary>
    internal static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void StartupChainCompletesEveryActionAfterItsDependencies()
    {
        StartGame();
        RunUntil(() => GameManager.Instance != null);
        List<string> done = new List<string>();
        GameManager.AddListener<DependencyActionCompleteEvent>(evt => { done.Add(evt.ActionId); return false; },
            EventManager.Priority.FIRST);

        // The age gate waits for the player: a touch on the slider picks an age, then OK.
        Tap("_Slider");
        Tap("OK");
        RunUntil(() => GameManager.IsInitialized);

        Assert.Equal(38, GameManager.Instance.InitManager().MaxProgress());
        Assert.Equal(38, done.Distinct().Count());
        Assert.True(PlayerPrefs.HasKey(DeviceProfileManager.AGE_GATE_PREF_KEY));
        IEnumerable<DependencyAction> actions = typeof(GameInitManager).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(DependencyAction)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            .Select(t => (DependencyAction)Activator.CreateInstance(t))
            .Where(a => done.Contains(a.ActionId));
        foreach (DependencyAction action in actions)
        {
            foreach (string dependency in action.ActiveDependencies)
            {
                Assert.True(done.IndexOf(dependency) < done.IndexOf(action.ActionId), dependency + " before " + action.ActionId);
            }
        }

        // A new player's tap on the start screen opens the opening crawl.
        Tap("StartScreen");
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_CRAWL);
    }

    [Fact]
    public void ChangeToAContextOfAnotherSceneLoadsItAndBackReturns()
    {
        Started();
        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new CrawlScreenState()));
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_CRAWL);

        GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new FriendMainState()));
        RunUntil(() => FriendSceneManager.Instance != null && FriendSceneManager.Instance.SceneContainer.activeSelf);
        Assert.Equal(GameConstants.SCENE_MAIN, Application.loadedLevelName);
        Assert.Equal(SceneContext.SceneContextId.FriendsMain, SceneContextManager.CurrentContent.ContextId);

        Input.SetKeyDown(KeyCode.Escape);
        RunUntil(() => Application.loadedLevelName == GameConstants.SCENE_CRAWL);
        Assert.Equal(SceneContext.SceneContextId.Crawl, SceneContextManager.CurrentContent.ContextId);
    }
}
