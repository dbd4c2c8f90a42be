using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's scenes, which are engine data and not written: each scene names its root objects and
/// their components, and sets only what the stand-in's blanks can't (the InitPrefabs, prefabs and
/// objects that need a particular component or child, and how screens nest). A scene's UI lives
/// under its "UI Root", beside the UI camera.
/// </summary>
public static class SceneTable
{
    private static GameObject _uiRoot;

    public static void Register()
    {
        EngineLoop.RegisterScene(GameConstants.SCENE_SPLASH, BuildIntro);
        EngineLoop.RegisterScene(GameConstants.SCENE_MAIN, BuildMain);
        EngineLoop.RegisterScene(GameConstants.SCENE_BATTLE, () =>
        {
            UI();
            EngineLoop.CreateSceneRoot("BattleManager", typeof(BattleManager));
        });
        EngineLoop.RegisterScene(GameConstants.SCENE_RESTART, () =>
        {
            UI(typeof(RestartSceneManager), go => go.GetComponent<RestartSceneManager>().startScreenPrefab = StartScreenPrefab());
        });
        EngineLoop.RegisterScene(GameConstants.SCENE_CRAWL, () => UI());
    }

    /// <summary>The scene's UI Root with its camera, and under it an object with the component.</summary>
    private static void UI(Type component = null, Action<GameObject> setup = null)
    {
        _uiRoot = EngineLoop.CreateSceneRoot("UI Root", typeof(UIRoot));
        Child(_uiRoot, "Camera", typeof(Camera), typeof(UICamera));
        if (component != null)
        {
            Add(component, setup);
        }
    }

    /// <summary>An object with the component under the UI Root; setup runs before it awakes.</summary>
    private static void Add(Type component, Action<GameObject> setup = null)
    {
        EngineLoop.CreateSceneRoot(component.Name, go =>
        {
            go.transform.parent = _uiRoot.transform;
            setup?.Invoke(go);
        }, component);
    }

    private static void Child(GameObject parent, string name, params Type[] components)
    {
        new GameObject(name, components).transform.parent = parent.transform;
    }

    /// <summary>
    /// GameInit spawns the GameManager first, then the managers that register themselves with it;
    /// the splash screen shows the loading bar, then the start screen.
    /// </summary>
    private static void BuildIntro()
    {
        EngineLoop.CreateSceneRoot("GameInit", go => go.GetComponent<GameInit>().InitPrefabs = new[]
        {
            EngineLoop.CreatePrefab("GameManager", typeof(GameManager)),
            EngineLoop.CreatePrefab("Audio", typeof(SoundManager)),
            EngineLoop.CreatePrefab("FontManager", typeof(FontManager)),
            EngineLoop.CreatePrefab(InfoManager.INFO_MANAGER_OBJECT_NAME.Trim('_'), typeof(InfoManager)),
        }, typeof(GameInit));
        UI(typeof(SplashScreen), go =>
        {
            SplashScreen splash = go.GetComponent<SplashScreen>();
            splash.startScreenPrefab = StartScreenPrefab();
            // The loading bar's ticks are lit through their renderer's material.
            splash.loadingScreen.percentageTick.AddComponent<MeshRenderer>();
        });
    }

    /// <summary>The start screen; a tap on "tap to start" goes on.</summary>
    private static GameObject StartScreenPrefab()
    {
        GameObject prefab = EngineLoop.CreatePrefab("StartScreen", typeof(StartScreen));
        GameObject tap = prefab.GetComponent<StartScreen>().tapToStart.gameObject;
        tap.AddComponent<BoxCollider>();
        tap.AddComponent<StartScreenReactor>();
        return prefab;
    }

    /// <summary>The main menus: a screen group (ISceneManager) for each, switched by MainSceneManager, and the HUD.</summary>
    private static void BuildMain()
    {
        UI(typeof(MainSceneManager));
        Add(typeof(HudTop), go =>
        {
            // The XP bar is a slider sized from its two sprites.
            GameObject xpBar = go.GetComponent<HudTop>().xpBar.gameObject;
            xpBar.AddComponent<UISlider>();
            Child(xpBar, "Background", typeof(UISprite));
            Child(xpBar, "Foreground", typeof(UISprite));
        });
        foreach (Type hud in new[] { typeof(BottomHud), typeof(TitleBar), typeof(HintBar), typeof(BackButtonBar) })
        {
            Add(hud);
        }
        ScreenGroup(typeof(MissionSceneManager), go =>
        {
            MissionSceneManager missions = go.GetComponent<MissionSceneManager>();
            // The worlds scroll in a panel whose first child is their grid, centred on the focused world.
            missions.worldGrid.transform.parent = missions.worldDraggablePanel.transform;
            missions.centering = missions.worldGrid.gameObject.AddComponent<UICenterOnChild>();
            missions.navigationDots._ScrollingPanel = missions.worldDraggablePanel.transform;
        });
        foreach (Type group in new[] { typeof(CrewSceneManager), typeof(StoreSceneManager), typeof(PVPSceneManager),
            typeof(SettingsSceneManager), typeof(FriendSceneManager), typeof(LeaderboardSceneManager), typeof(CheatsSceneManager) })
        {
            ScreenGroup(group, null);
        }
    }

    /// <summary>
    /// A screen group: its screens are inside its SceneContainer, which is hidden until MainSceneManager
    /// swaps the group in.
    /// </summary>
    private static void ScreenGroup(Type manager, Action<GameObject> setup)
    {
        Add(manager, go =>
        {
            GameObject container = ((ISceneManager)go.GetComponent(manager)).SceneContainer;
            foreach (Transform screen in go.transform.Cast<Transform>().ToArray())
            {
                if (screen != container.transform)
                {
                    screen.parent = container.transform;
                }
            }
            container.SetActive(false);
            setup?.Invoke(go);
        });
    }
}
