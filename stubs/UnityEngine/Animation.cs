// Stand-in for the game engine's animation (Animation, AnimationState, AnimationClip, AnimationEvent, Animator): clips "play" for their length in game time and fire their events; no pose is computed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> _events = new List<AnimationEvent>();

        /// <summary>Seconds, as the clip's data gives it; a blank clip is 0 s long.</summary>
        public float length { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            _events.Add(evt);
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public int intParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

        /// <summary>The state that fired the event (set when it fires).</summary>
        public AnimationState animationState { get; internal set; }
    }

    public class AnimationState
    {
        internal bool _wrapped;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; }

        public string name => clip.name;

        public float length => clip.length;

        /// <summary>Playing: time runs on each frame until it passes length.</summary>
        public bool enabled { get; set; }

        public float time { get; set; }

        public float normalizedTime
        {
            get { return length == 0f ? 1f : time / length; }
            set { time = value * length; }
        }

        public float speed { get; set; } = 1f;

        public float weight { get; set; }
    }

    /// <summary>
    /// Its states are those of its clip (a blank placeholder gets a blank 0 s clip). Play runs a state for the clip's
    /// length in game time, advanced after Update; its events are sent to the object's scripts as their time passes. Set to
    /// play automatically, it plays its clip when its object becomes active.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        private static readonly List<Animation> _running = new List<Animation>();
        private readonly List<AnimationState> _states = new List<AnimationState>();
        private readonly Queue<string> _queued = new Queue<string>();
        private AnimationClip _clip;
        /// <summary>Every clip it has held: a state each.</summary>
        private AnimationClip[] _clips = new AnimationClip[0];

        public AnimationClip clip
        {
            get { return _clip; }
            set
            {
                _clip = value;
                if (value != null && System.Array.IndexOf(_clips, value) < 0)
                {
                    _clips = _clips.Concat(new[] { value }).ToArray();
                }
            }
        }

        private List<AnimationState> States
        {
            get
            {
                clip = _clip;
                foreach (AnimationClip c in _clips)
                {
                    if (_states.Find(s => s.clip == c) == null)
                    {
                        _states.Add(new AnimationState(c));
                    }
                }
                return _states;
            }
        }

        /// <summary>Plays the clip when its object becomes active.</summary>
        public bool playAutomatically { get; set; } = true;

        internal void Activated()
        {
            if (playAutomatically && enabled && !gameObject._isPrefab && gameObject.activeInHierarchy)
            {
                Play();
            }
        }

        public AnimationState this[string name] => States.Find(s => s.name == name);

        public AnimationClip GetClip(string name) => this[name]?.clip;

        public int GetClipCount() => States.Count;

        public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();

        public bool isPlaying => States.Exists(s => s.enabled);

        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public bool Play() => _clip != null && Play(_clip.name);

        /// <summary>Stops the other states and starts this one from 0; false when there is no state of that name.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState s in _states)
            {
                s.enabled = false;
                s.weight = 0f;
            }
            state.time = 0f;
            state.weight = 1f;
            state.enabled = true;
            state._wrapped = false;
            if (!_running.Contains(this))
            {
                _running.Add(this);
            }
            return true;
        }

        /// <summary>Plays after the running state ends (at once when none is running).</summary>
        public void PlayQueued(string animation)
        {
            if (isPlaying)
            {
                _queued.Enqueue(animation);
            }
            else
            {
                Play(animation);
            }
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
            {
                s.enabled = false;
                s.time = 0f;
            }
            _queued.Clear();
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in States)
            {
                s.time = 0f;
            }
        }

        /// <summary>No pose to apply.</summary>
        public void Sample()
        {
        }

        /// <summary>Advances the playing states of enabled animations on active objects and fires their events.</summary>
        internal static void TickAll()
        {
            foreach (Animation a in _running.ToArray())
            {
                if (!a || !a.isPlaying)
                {
                    _running.Remove(a);
                }
                else if (a.enabled && a.gameObject.activeInHierarchy)
                {
                    a.Tick();
                }
            }
        }

        private void Tick()
        {
            foreach (AnimationState s in _states.ToArray())
            {
                if (!s.enabled)
                {
                    continue;
                }
                float from = s.time;
                s.time += Time.deltaTime * s.speed;
                bool ended = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
                foreach (AnimationEvent e in s.clip._events.ToArray())
                {
                    bool passed = s.speed >= 0f ? (e.time > from || !s._wrapped && e.time == from) && (e.time <= s.time || ended)
                        : e.time < from && (e.time >= s.time || ended);
                    if (passed)
                    {
                        e.animationState = s;
                        Fire(e);
                    }
                }
                s._wrapped = true;
                if (ended)
                {
                    s.enabled = false;
                    if (_queued.Count > 0)
                    {
                        Play(_queued.Dequeue());
                    }
                }
            }
        }

        /// <summary>Calls functionName on the object's scripts with the argument its parameter takes.</summary>
        private void Fire(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    MethodInfo m = Lifecycle.FindMessage(mb.GetType(), e.functionName, e) ?? Lifecycle.FindMessage(mb.GetType(), e.functionName, e.intParameter);
                    if (m != null)
                    {
                        ParameterInfo[] ps = m.GetParameters();
                        object arg = ps.Length == 0 ? null : ps[0].ParameterType == typeof(int) ? (object)e.intParameter : e;
                        Lifecycle.Call(mb, m, ps.Length == 0 ? null : new[] { arg });
                        received = true;
                    }
                }
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + e.animationState.name + "' has no receiver!");
            }
        }
    }

    /// <summary>
    /// Holds its settings; no state machine runs. Its clip state, given as the controller's data would give it, is
    /// "parameter&lt;value": setting that integer parameter below the value plays the clip of that name on the object's
    /// Animation, whose events fire as Animation's do.
    /// </summary>
    public class Animator : Behaviour
    {
        public string clipState;

        public float speed { get; set; } = 1f;

        public bool applyRootMotion { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
        }

        public void SetInteger(string name, int value)
        {
            string[] state = clipState?.Split('<');
            if (state?.Length == 2 && state[0] == name && value < int.Parse(state[1]))
            {
                GetComponent<Animation>()?.Play(clipState);
            }
        }

        public void SetFloat(string name, float value)
        {
        }
    }
}
