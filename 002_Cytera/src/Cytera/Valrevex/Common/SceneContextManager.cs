using System.Collections;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

namespace Cytera.Valrevex.Common
{
    /// <summary>
    /// The scene changer. On a ChangeUIStateEvent it leaves the current context, loads the new
    /// context's scene when it differs from the loaded one, swaps in its screen group and enters it.
    /// It keeps the contexts left behind for the back button, turns the device's back key into a
    /// BackButtonEvent and passes the HUD's hint button to the current context. Lives on the
    /// GameManager's object, so it outlives scene loads.
    /// </summary>
    public class SceneContextManager : MonoBehaviour
    {
        private static SceneContext _currentContext;
        private static readonly List<SceneContext> _backStack = new List<SceneContext>();
        private static readonly Dictionary<string, SceneContext> _sceneContexts = new Dictionary<string, SceneContext>();

        private readonly Queue<ChangeUIStateEvent> _pending = new Queue<ChangeUIStateEvent>();
        private bool _changing;
        private int _enteredFrame = -1;

        /// <summary>
        /// The context the game is in; null before the first change.
        /// </summary>
        public static SceneContext CurrentContent
        {
            get { return _currentContext; }
        }

        /// <summary>
        /// The context that last loaded or entered the scene of that name.
        /// </summary>
        public static SceneContext GetContext(string sceneName)
        {
            SceneContext context;
            _sceneContexts.TryGetValue(sceneName, out context);
            return context;
        }

        private void Awake()
        {
            _currentContext = null;
            _backStack.Clear();
            _sceneContexts.Clear();

            GameManager.EventManager.AddListener<ChangeUIStateEvent>(HandleChangeUIState);
            // LOW, so dialogs and battle states, which listen at DEFAULT and above, see the back
            // button first; the CommonUIManager's quit dialog comes after this at LAST.
            GameManager.EventManager.AddListener<BackButtonEvent>(HandleBackButton, EventManager.Priority.LOW);
            // HIGH, so the hint button reaches the context before the top HUD's own handler.
            GameManager.EventManager.AddListener<ButtonClickedEvent>(HandleButtonClicked, EventManager.Priority.HIGH);
        }

        private void OnDestroy()
        {
            if (GameManager.EventManager)
            {
                GameManager.DetachListener<ChangeUIStateEvent>(HandleChangeUIState);
                GameManager.DetachListener<BackButtonEvent>(HandleBackButton);
                GameManager.DetachListener<ButtonClickedEvent>(HandleButtonClicked);
            }
        }

        private void Update()
        {
            // The device's back button arrives as the escape key.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameManager.EventManager.TriggerEvent(new BackButtonEvent());
            }
        }

        private bool HandleChangeUIState(ChangeUIStateEvent evt)
        {
            if (_changing)
            {
                // Requests made while a scene loads wait for it.
                _pending.Enqueue(evt);
            }
            else
            {
                StartCoroutine(ChangeContext(evt.Context, evt.Force, false));
            }
            return EventManager.CONTINUE_PROCESSING;
        }

        /// <summary>
        /// The current context may handle back itself; otherwise the previous context comes back.
        /// With no previous context the event goes on to the CommonUIManager.
        /// </summary>
        private bool HandleBackButton(BackButtonEvent evt)
        {
            if (_changing)
            {
                return EventManager.TERMINATE_PROCESSING;
            }
            if (_currentContext == null)
            {
                return EventManager.CONTINUE_PROCESSING;
            }
            if (_currentContext.HandleBackButton())
            {
                return EventManager.TERMINATE_PROCESSING;
            }
            if (_backStack.Count > 0)
            {
                SceneContext previous = _backStack[_backStack.Count - 1];
                _backStack.RemoveAt(_backStack.Count - 1);
                StartCoroutine(ChangeContext(previous, true, true));
                return EventManager.TERMINATE_PROCESSING;
            }
            return EventManager.CONTINUE_PROCESSING;
        }

        private bool HandleButtonClicked(ButtonClickedEvent evt)
        {
            if (evt.PanelId == AnimatableUIPanel.TopHud && _currentContext != null
                && evt.ButtonName.Split(' ')[0].ToLower() == HudConstants.BUTTON_HINT)
            {
                _currentContext.HandleHintButton();
                return EventManager.TERMINATE_PROCESSING;
            }
            return EventManager.CONTINUE_PROCESSING;
        }

        private IEnumerator ChangeContext(SceneContext next, bool force, bool goingBack)
        {
            // Without force, asking for the context the game is in changes nothing. A context of that id in
            // another scene (the arena after its battle), or for another subject (another store), is not the one the game is in.
            if (!force && _currentContext != null && _currentContext.ContextId == next.ContextId
                && _currentContext.BreadcrumbParam() == next.BreadcrumbParam()
                && (next.SceneName == GameConstants.SCENE_ANY || next.SceneName == Application.loadedLevelName))
            {
                ChangeNext();
                yield break;
            }

            _changing = true;
            SceneContext previous = _currentContext;
            SceneContext.SceneContextId previousId = previous != null ? previous.ContextId : SceneContext.SceneContextId.None;
            if (previous != null)
            {
                previous.LeaveState(next.ContextId);
            }

            if (!goingBack)
            {
                // Coming to a context that is already on the stack drops it and all after it.
                int index = _backStack.FindIndex(c => c.ContextId == next.ContextId);
                if (index >= 0)
                {
                    _backStack.RemoveRange(index, _backStack.Count - index);
                }
                // A context that hands on in the frame it was entered (the launch team's helper check sends
                // the player to the helper chooser) was never shown, so back passes it by.
                if (previous != null && previous.ContextId != next.ContextId && _enteredFrame != Time.frameCount)
                {
                    _backStack.Add(previous);
                }
            }

            _currentContext = next;
            CrittercismHelper.LogBreadcrumb(string.Format("Context {0} {1}", next.ContextId, next.BreadcrumbParam()));

            string sceneName = next.SceneName;
            // A battle starts in a freshly loaded battle scene, also when it is fought again from the battle's own dialog.
            bool loadScene = sceneName != GameConstants.SCENE_ANY && (sceneName != Application.loadedLevelName || next is BaseBattleContext);
            if (sceneName != GameConstants.SCENE_ANY)
            {
                // Set before loading, since the new scene's objects ask for it as they start.
                _sceneContexts[sceneName] = next;
            }

            if (loadScene)
            {
                if (next.ShowLoadingIndicator)
                {
                    LoadingIndicator.StartIndicator();
                }
                GameManager.EventManager.TriggerEvent(new SceneChangeEvent(sceneName));
                Application.LoadLevel(sceneName);
                // The scene is loaded, and its objects started, by the frame after.
                do
                {
                    yield return null;
                }
                while (Application.loadedLevelName != sceneName);
            }

            if (next.SceneManager != null)
            {
                MainSceneManager.SwapManager(next.SceneManager);
            }

            string music = next.GetSceneMusic();
            if (music != null && GameManager.SoundManager != null)
            {
                GameManager.SoundManager.PlayMusic(music);
            }

            next.EnterState(previousId);
            _enteredFrame = Time.frameCount;

            if (loadScene)
            {
                if (next.ShowLoadingIndicator)
                {
                    LoadingIndicator.StopIndicator(false);
                }
                GameManager.EventManager.QueueEvent(new AfterSceneChangeEvent(sceneName));
            }

            _changing = false;
            ChangeNext();
        }

        private void ChangeNext()
        {
            if (_pending.Count > 0)
            {
                // Asked for before the context was entered, so not handed on by it.
                _enteredFrame = -1;
                ChangeUIStateEvent evt = _pending.Dequeue();
                StartCoroutine(ChangeContext(evt.Context, evt.Force, false));
            }
        }
    }
}
