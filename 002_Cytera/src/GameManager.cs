using System.Collections.Generic;
using Cytera.Core;
using Cytera.Valrevex.Common;
using UnityEngine;

/// <summary>
/// The root of the game, on the first of GameInit's InitPrefabs (the only one not moved under
/// ServicesNode). On Awake it applies the config preset and creates or finds the managers it hands
/// out; on Start it runs the start-up chain, and when the chain completes it raises
/// GameInitCompleteEvent and PostInitEvent. The prefabs that register themselves (the sound, font
/// and info managers) set their properties here from their own Awake.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The preset applied when the GameManager awakes: ConfigLocal unless the start program sets
    /// another before the first scene is built.
    /// </summary>
    public static IConfigFile ConfigPreset = new ConfigLocal();

    /// <summary>
    /// How the battles take turns.
    /// </summary>
    public TurnType turnType;

    /// <summary>
    /// The player's data, handed out as Player.
    /// </summary>
    public IPlayerData _player;

    private static GameManager _instance;
    private static GameObject _servicesNode;
    private static EventManager _eventManager;
    private static TextManager _textManager;
    private static DataManager _dataManager;
    private static DialogManager _dialogManager;
    private static TransactionManager _transactionManager;
    private static GlassPaneManager _glassPaneManager;
    private static AgeGateManager _ageGateManager;
    private static ReportingManager _reportingManager;
    private static RewardManager _rewardManager;
    private static InstrumentationManager _instrumentationManager;
    private static ConnectionManager _connectionManager;
    private static CommonUIManager _commonUIManager;
    private static PowerPrefabCache _powerPrefabCache;
    private static PreloadManager _preloadManager;
    private static CrashTracker _crashTracker;
    private static AccountManager _accountManager;
    private static LocalNotificationManager _localNotificationManager;
    private static HintManager _hintManager;
    private static ServerSettingsManager _serverSettingsManager;
    private static bool _initialized;

    private IInitializationManager _initManager;
    private readonly Dictionary<string, EventManager> _eventManagers = new Dictionary<string, EventManager>();

    public static GameManager Instance { get { return _instance; } }

    /// <summary>
    /// Child of the GameManager that holds the services and the other InitPrefabs.
    /// </summary>
    public static GameObject ServicesNode { get { return _servicesNode; } }

    /// <summary>
    /// True once the start-up chain has completed.
    /// </summary>
    public static bool IsInitialized { get { return _initialized; } }

    public static EventManager EventManager { get { return _eventManager; } }
    public static TextManager TextManager { get { return _textManager; } }
    public static DataManager DataManager { get { return _dataManager; } }
    public static Player Player { get { return _instance != null ? _instance._player as Player : null; } }
    public static DialogManager DialogManager { get { return _dialogManager; } }
    public static TransactionManager TransactionManager { get { return _transactionManager; } }
    public static GlassPaneManager GlassPaneManager { get { return _glassPaneManager; } }
    public static AgeGateManager AgeGateManager { get { return _ageGateManager; } }
    public static ReportingManager ReportingManager { get { return _reportingManager; } }
    public static RewardManager RewardManager { get { return _rewardManager; } }
    public static InstrumentationManager InstrumentationManager { get { return _instrumentationManager; } }
    public static ConnectionManager ConnectionManager { get { return _connectionManager; } }
    public static CommonUIManager CommonUIManager { get { return _commonUIManager; } }
    public static PowerPrefabCache PowerPrefabCache { get { return _powerPrefabCache; } }
    public static PreloadManager PreloadManager { get { return _preloadManager; } }
    public static CrashTracker CrashTracker { get { return _crashTracker; } }
    public static AccountManager AccountManager { get { return _accountManager; } }
    public static LocalNotificationManager LocalNotificationmanager { get { return _localNotificationManager; } }
    public static HintManager HintManager { get { return _hintManager; } }
    public static ServerSettingsManager ServerSettingsManager { get { return _serverSettingsManager; } }

    // Set by the managers' own Awake on their prefabs.
    public static SoundManager SoundManager { get; set; }
    public static FontManager FontManager { get; set; }
    public static InfoManager InfoManager { get; set; }

    public static bool AddListener<T>(EventHandlerDelegate<T> handler, EventManager.Priority priority = EventManager.Priority.DEFAULT) where T : BaseEvent
    {
        return _eventManager.AddListener<T>(handler, priority);
    }

    /// <summary>
    /// Does nothing once the event manager is gone, as it is while the game shuts down.
    /// </summary>
    public static bool DetachListener<T>(EventHandlerDelegate<T> handler) where T : BaseEvent
    {
        return _eventManager != null && _eventManager.DetachListener<T>(handler);
    }

    private void Awake()
    {
        _instance = this;
        _initialized = false;
        ConfigPreset.Execute();

        _servicesNode = new GameObject("ServicesNode");
        _servicesNode.transform.parent = transform;

        _eventManager = FindOrAdd<EventManager>(gameObject);
        _textManager = new TextManager();
        _dataManager = new DataManager();
        _dialogManager = new DialogManager();
        _transactionManager = new TransactionManager();
        _ageGateManager = new AgeGateManager();
        _rewardManager = new RewardManager();
        _instrumentationManager = new InstrumentationManager();
        _commonUIManager = new CommonUIManager();
        _powerPrefabCache = new PowerPrefabCache();
        _crashTracker = new CrashTracker();
        _accountManager = new AccountManager();
        _localNotificationManager = new LocalNotificationManager();
        _hintManager = new HintManager();
        _serverSettingsManager = new ServerSettingsManager();

        _player = FindOrAdd<Player>(_servicesNode);
        _reportingManager = FindOrAdd<ReportingManager>(_servicesNode);
        _connectionManager = FindOrAdd<ConnectionManager>(_servicesNode);
        _glassPaneManager = FindOrAdd<GlassPaneManager>(_servicesNode);
        _preloadManager = FindOrAdd<PreloadManager>(_servicesNode);
        FindOrAdd<PauseResumeManager>(_servicesNode);
        FindOrAdd<SceneContextManager>(gameObject);

        // On its own object, since it destroys its object once the post-init actions have run.
        GameObject postInit = new GameObject("PostInitManager");
        postInit.transform.parent = _servicesNode.transform;
        postInit.AddComponent<PostInitManager>();
    }

    /// <summary>
    /// The prefab's own component when it has one, otherwise a new one on the given object.
    /// </summary>
    private T FindOrAdd<T>(GameObject owner) where T : Component
    {
        T found = GetComponentInChildren<T>();
        return found != null ? found : owner.AddComponent<T>();
    }

    /// <summary>
    /// Runs after every InitPrefab has awoken, so the sound, font and info managers are set.
    /// </summary>
    private void Start()
    {
        _initManager = new GameInitManager(OnInitComplete);
        _initManager.Execute();
    }

    private void Update()
    {
        _transactionManager.Update();
    }

    private void OnInitComplete(params object[] args)
    {
        _initManager.Cleanup();
        _initialized = true;

        // From here a session that ends without quitting counts as a crash.
        _crashTracker.StoreVersionInfo();
        _crashTracker.Start();

        _eventManager.QueueEvent(new GameInitCompleteEvent());
        _eventManager.QueueEvent(new PostInitEvent());
    }

    private void OnApplicationQuit()
    {
        _crashTracker.Stop();
    }

    /// <summary>
    /// The start-up chain, for its progress.
    /// </summary>
    public IInitializationManager InitManager()
    {
        return _initManager;
    }

    public bool IsInitializing()
    {
        return !_initialized;
    }

    /// <summary>
    /// The event manager registered under the key, created on first use. It lives on its own object
    /// that outlives scene loads.
    /// </summary>
    public EventManager RegisterEventManager(string key)
    {
        EventManager manager;
        if (!_eventManagers.TryGetValue(key, out manager))
        {
            manager = new GameObject(key).AddComponent<EventManager>();
            _eventManagers[key] = manager;
        }
        return manager;
    }

    /// <summary>
    /// The context that last entered the scene of that name.
    /// </summary>
    public SceneContext GetContext(string sceneName)
    {
        return SceneContextManager.GetContext(sceneName);
    }

    /// <summary>
    /// Restarts the game through the restart scene, keeping the caches; with reauthenticate the
    /// player signs in again, also after an error in the start-up chain. Ignored while already restarting.
    /// </summary>
    public void TryRestart(bool reauthenticate = true)
    {
        SceneContext current = SceneContextManager.CurrentContent;
        if (current != null && current.ContextId == SceneContext.SceneContextId.Restart)
        {
            return;
        }
        _eventManager.QueueEvent(new ChangeUIStateEvent(new RestartSceneContext(false, reauthenticate)));
    }

    /// <summary>
    /// Part of the restart chain: closes the dialogs, clears the onboarding glass pane and replaces
    /// the player and the world data, which load only once, so the restart loads them anew.
    /// </summary>
    public void ClearForRestart()
    {
        _dialogManager.CloseAll();
        _glassPaneManager.Clear();

        Destroy(_player as Player);
        _player = _servicesNode.AddComponent<Player>();
        _dataManager = new DataManager();
    }

    public void BruteForceMemoryClear()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
