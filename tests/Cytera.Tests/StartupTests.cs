using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;
using Xunit;

namespace Cytera.Tests;

using Assert = Xunit.Assert;

/// <summary>The program's start as the start program runs it: the scene table, the start-up chain, the scene changer.</summary>
public class StartupTests
{
    /// <summary>
    /// A new process on a new device: a clean engine, no settings and no saved PlayerPrefs, the scene table, then the
    /// first scene, under the preset (ConfigLocal unless one is given). With an age, the device has answered the age gate before.
    /// Not on a new device, the PlayerPrefs saved by the last run stay.
    /// </summary>
    internal static void StartGame(int? age = null, IConfigFile preset = null, bool newDevice = true)
    {
        string dir = Path.Combine(Path.GetTempPath(), "cytera-startup-tests");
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
        NetworkUtils.Instance.ClearPlayerData();
        GameManager.ConfigPreset = preset ?? new ConfigLocal();
        if (age != null)
        {
            PlayerPrefs.SetInt(DeviceProfileManager.AGE_GATE_PREF_KEY, age.Value);
        }
        SceneTable.Register();
        EngineLoop.LoadScene(GameConstants.SCENE_SPLASH);
    }

    internal static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 30 * 120, "timed out");
            EngineLoop.Frame();
        }
    }

    /// <summary>Once the object is on the screen, the player takes a moment, then taps it.</summary>
    internal static void Tap(string name)
    {
        RunUntil(() => ScreenText.Find(name) != null);
        EngineLoop.RunSeconds(0.5f);
        Assert.True(ScreenText.Tap(ScreenText.Find(name)));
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
    }

    [Fact]
    public void ChangeToAContextOfAnotherSceneLoadsItAndBackReturns()
    {
        StartGame(30);
        RunUntil(() => GameManager.Instance != null && GameManager.IsInitialized);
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
