// Stand-in for the game engine's player loop and scene loading; this class exists only in the stand-in, for the start and the tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Drives the stand-in engine. Each Frame() advances Time by FrameStep (so runs repeat exactly and WaitForSeconds
    /// needs no real waiting) and then, in the engine's order: waits for WWW requests in flight, Start, FixedUpdate and
    /// WaitForFixedUpdate, Update, coroutines (yield null, WaitForSeconds, WWW, Coroutine), Invoke calls, animations, LateUpdate,
    /// WaitForEndOfFrame, the destroys that are due, and a scene load asked for during the frame.
    /// Scenes are a table of build actions (RegisterScene); a build action creates the scene's roots with CreateSceneRoot.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Seconds of game time per frame.</summary>
        public const float FrameStep = 1f / 30f;

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<string> _sceneNames = new List<string>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static string _pendingScene;
        private static bool _inFrame;
        private static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "engine-standin", "persistent");

        /// <summary>Where Resources.Load reads files; default: the folder "Resources" beside the running program.</summary>
        public static string ResourcesPath { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The device's data folder; PlayerPrefs live in a file there and are reloaded when it changes.</summary>
        public static string PersistentDataPath
        {
            get { return _persistentDataPath; }
            set
            {
                _persistentDataPath = value;
                PlayerPrefs.Load();
            }
        }

        /// <summary>Set by Application.Quit: the game asked to end.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The live scene objects (not prefabs), active or not.</summary>
        public static IReadOnlyList<GameObject> AllObjects
        {
            get { return _objects.FindAll(go => !go._destroyed); }
        }

        public static void Frame()
        {
            _inFrame = true;
            Time.Advance(FrameStep);
            WWW.AwaitPending();
            RunStarts();
            Send("FixedUpdate");
            Coroutines.Run(Coroutines.Phase.FixedUpdate);
            RunStarts();
            Send("Update");
            Coroutines.Run(Coroutines.Phase.Update);
            Coroutines.RunInvokes();
            Animation.TickAll();
            Send("LateUpdate");
            Coroutines.Run(Coroutines.Phase.EndOfFrame);
            RunDestroys();
            Input.EndFrame();
            _inFrame = false;
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                _pendingScene = null;
                DoLoadScene(scene);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs as many frames as cover that many seconds.</summary>
        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameStep - 1e-3));
        }

        /// <summary>Adds a scene to the table; its index (for OnLevelWasLoaded) is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!_scenes.ContainsKey(name))
            {
                _sceneNames.Add(name);
            }
            _scenes[name] = build;
        }

        /// <summary>
        /// Destroys the scene's objects except those kept with DontDestroyOnLoad and builds the named scene: at the end
        /// of the frame when called during one, at once otherwise. Application.LoadLevel calls this.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (_inFrame)
            {
                _pendingScene = name;
            }
            else
            {
                DoLoadScene(name);
            }
        }

        /// <summary>
        /// A scene root with those components; its null stored fields get blank placeholders (see Blanks), then it is
        /// awakened. Returns the root.
        /// </summary>
        public static GameObject CreateSceneRoot(string name, params Type[] components)
        {
            return CreateSceneRoot(name, null, components);
        }

        /// <summary>As above; setup sets what the blanks can't (the scene's own data) before the root is awakened.</summary>
        public static GameObject CreateSceneRoot(string name, Action<GameObject> setup, params Type[] components)
        {
            GameObject go = new GameObject(name);
            foreach (Type t in components)
            {
                Lifecycle.Attach(go, t);
            }
            Blanks.Fill(go, new HashSet<Type>());
            setup?.Invoke(go);
            Lifecycle.Activate(go);
            return go;
        }

        /// <summary>A prefab with those components and blank-filled fields: outside the scene, live only in its clones.</summary>
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, true);
            foreach (Type t in components)
            {
                Lifecycle.Attach(go, t);
            }
            Blanks.Fill(go, new HashSet<Type>());
            return go;
        }

        /// <summary>OnApplicationPause(paused) to every live script.</summary>
        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        /// <summary>OnApplicationQuit to every live script, PlayerPrefs saved, then every object destroyed.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
            DestroyAll();
        }

        /// <summary>For tests: everything destroyed, time back to 0, PlayerPrefs reloaded from its file; the scene table stays.</summary>
        public static void Reset()
        {
            DestroyAll();
            _destroys.Clear();
            _pendingScene = null;
            _inFrame = false;
            Coroutines.Clear();
            Time.Reset();
            Random.seed = 0;
            Resources.Clear();
            Caching.CleanCache();
            Application.Reset();
            Input.EndFrame();
            QuitRequested = false;
            PlayerPrefs.Load();
        }

        private static void DestroyAll()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Lifecycle.DestroyGameObject(go);
                }
            }
            _objects.Clear();
            _behaviours.Clear();
        }

        private static bool Live(MonoBehaviour mb)
        {
            return !mb._destroyed && mb._awoken && mb._enabled && mb._gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            for (int i = 0; i < _behaviours.Count; i++)
            {
                MonoBehaviour mb = _behaviours[i];
                if (!mb._started && Live(mb))
                {
                    mb._started = true;
                    Lifecycle.Send(mb, "Start");
                }
            }
        }

        /// <summary>A per-frame message to the started, enabled, active scripts that existed when it began.</summary>
        private static void Send(string message)
        {
            int count = _behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = _behaviours[i];
                if (mb._started && Live(mb))
                {
                    Lifecycle.Send(mb, message);
                }
            }
        }

        private static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._destroyed && mb._awoken && mb._gameObject.activeInHierarchy)
                {
                    Lifecycle.Send(mb, message, value);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            for (int i = 0; i < _destroys.Count; i++)
            {
                if (_destroys[i].Value <= Time.time)
                {
                    Object obj = _destroys[i].Key;
                    _destroys.RemoveAt(i--);
                    DestroyNow(obj);
                }
            }
            _objects.RemoveAll(go => go._destroyed);
            _behaviours.RemoveAll(mb => mb._destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Lifecycle.DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                Lifecycle.DestroyComponent(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DoLoadScene(string name)
        {
            Action build;
            if (!_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table.");
                return;
            }
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed && go.transform.parent == null && !go._keepOnLoad)
                {
                    Lifecycle.DestroyGameObject(go);
                }
            }
            _objects.RemoveAll(go => go._destroyed);
            _behaviours.RemoveAll(mb => mb._destroyed);
            Application.loadedLevelName = name;
            build();
            Broadcast("OnLevelWasLoaded", _sceneNames.IndexOf(name));
        }
    }
}
