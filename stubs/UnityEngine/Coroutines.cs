// Stand-in for the game engine's coroutines: Coroutine, the yield instructions, and the scheduler behind StartCoroutine and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        /// <summary>Waits seconds of game time.</summary>
        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A running routine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal float _resumeAt;
        internal int _yieldFrame;
        internal bool _yieldedAtEndOfFrame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            _owner = owner;
            _stack.Push(root);
        }
    }

    /// <summary>The scheduler: running coroutines and pending Invoke calls, stepped by EngineLoop.Frame.</summary>
    internal static class Coroutines
    {
        internal enum Phase { FixedUpdate, Update, EndOfFrame }

        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
        }

        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static Phase? _phase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            _running.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the routine to its next yield; a yielded enumerator runs nested, a yielded value sets what it waits on.</summary>
        private static void Step(Coroutine c)
        {
            while (!c._done)
            {
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c._done = true;
                    return;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    c._done = c._stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null && !c._stack.Contains(nested))
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._wait = current;
                c._yieldFrame = Time.frameCount;
                c._yieldedAtEndOfFrame = _phase == Phase.EndOfFrame;
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    c._resumeAt = Time.time + seconds._seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine c, Phase phase)
        {
            bool later = c._yieldFrame < Time.frameCount;
            switch (c._wait)
            {
                case WaitForFixedUpdate _:
                    return phase == Phase.FixedUpdate && later;
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame && (later || !c._yieldedAtEndOfFrame);
                case WaitForSeconds _:
                    return phase == Phase.Update && later && Time.time >= c._resumeAt;
                case Coroutine other:
                    return phase == Phase.Update && other._done;
                case WWW www:
                    return phase == Phase.Update && www.isDone;
                default:
                    return phase == Phase.Update && later;
            }
        }

        internal static void Run(Phase phase)
        {
            _phase = phase;
            foreach (Coroutine c in _running.ToArray())
            {
                if (!c._done && Ready(c, phase))
                {
                    Step(c);
                }
            }
            _running.RemoveAll(c => c._done);
            _phase = null;
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (Coroutine c in _running)
            {
                if (c._owner == (object)owner)
                {
                    c._done = true;
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            _invokes.Add(new Invocation { Owner = owner, Method = method, At = Time.time + delay });
        }

        /// <summary>Calls the Invoke methods that are due; those of destroyed scripts are dropped.</summary>
        internal static void RunInvokes()
        {
            foreach (Invocation inv in _invokes.ToArray())
            {
                if (!inv.Owner)
                {
                    _invokes.Remove(inv);
                }
                else if (inv.At <= Time.time)
                {
                    _invokes.Remove(inv);
                    MethodInfo m = Lifecycle.FindMessage(inv.Owner.GetType(), inv.Method, null);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                    }
                    else
                    {
                        // A method with one parameter is called with null here; Unity's Invoke
                        // calls only methods without parameters.
                        Lifecycle.Call(inv.Owner, m, m.GetParameters().Length == 0 ? null : new object[] { null });
                    }
                }
            }
        }

        internal static void Clear()
        {
            _running.Clear();
            _invokes.Clear();
        }
    }
}
