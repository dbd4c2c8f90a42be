// Stand-in for the game engine's script messages: finds Awake, OnEnable, Update... by name and calls them as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<(Type, string, Type), MethodInfo> _methods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>
        /// The script method of that name (any access) that can take the value: one parameter of the value's type,
        /// or none. Null when the script has no such method.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            var key = (type, name, value?.GetType());
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        none = none ?? m;
                    }
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        one = one ?? m;
                    }
                }
            }
            found = value == null ? none ?? one : one ?? none;
            _methods[key] = found;
            return found;
        }

        /// <summary>The scripts whose messages are running, innermost last.</summary>
        private static readonly List<MonoBehaviour> _calling = new List<MonoBehaviour>();

        /// <summary>Calls a script method; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            _calling.Add(target);
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            finally
            {
                _calling.RemoveAt(_calling.Count - 1);
            }
        }

        /// <summary>Whether a message of a script of exactly that class is running.</summary>
        internal static bool IsCalling(Type type)
        {
            return _calling.Exists(mb => mb.GetType() == type);
        }

        internal static void Send(MonoBehaviour target, string message)
        {
            MethodInfo m = FindMessage(target.GetType(), message, null);
            if (m != null && m.GetParameters().Length == 0)
            {
                object result = Call(target, m, null);
                if (message == "Start" && result is System.Collections.IEnumerator routine && target.gameObject.activeInHierarchy)
                {
                    Coroutines.Start(target, routine);
                }
            }
        }

        internal static void Send(MonoBehaviour target, string message, object value)
        {
            MethodInfo m = FindMessage(target.GetType(), message, value);
            if (m != null)
            {
                Call(target, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        /// <summary>Adds a component (and those its RequireComponent names) without any message.</summary>
        internal static Component Attach(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(req._type) == null)
                {
                    Attach(go, req._type);
                }
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("Cannot add component of type " + type.Name + " to " + go.name);
                return null;
            }
            return Create(go, type);
        }

        internal static Component Create(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            if (!go._isPrefab && c is MonoBehaviour mb)
            {
                EngineLoop._behaviours.Add(mb);
            }
            return c;
        }

        /// <summary>Awake, then OnEnable, for the scripts of a scene object that is active and has not had them yet.</summary>
        internal static void AwakeObject(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed)
                {
                    AwakeAndEnable(mb);
                }
            }
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            GameObject go = mb._gameObject;
            if (go._isPrefab || !go.activeInHierarchy)
            {
                return;
            }
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (mb._enabled && !mb._onEnabled && go.activeInHierarchy && !mb._destroyed)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        /// <summary>After an object's activeInHierarchy may have changed: wakes or disables its subtree.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go._isPrefab || go.activeInHierarchy == wasActive)
            {
                return;
            }
            if (wasActive)
            {
                Deactivate(go);
            }
            else
            {
                Activate(go);
            }
        }

        /// <summary>Awakes objects in the order of the tree, the parent before its children; animations set to play automatically play.</summary>
        internal static void Activate(GameObject go)
        {
            AwakeObject(go);
            foreach (Component c in go._components)
            {
                (c as Animation)?.Activated();
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        /// <summary>OnDisable if due; coroutines stop, as when the engine deactivates an object.</summary>
        private static void Disable(MonoBehaviour mb)
        {
            Coroutines.Stop(mb);
            if (mb._onEnabled)
            {
                mb._onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb._awoken || !mb._gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb._enabled && !mb._onEnabled)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
            else if (!mb._enabled && mb._onEnabled)
            {
                mb._onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>OnDisable and OnDestroy for the whole subtree, then it leaves its parent and the scene.</summary>
        internal static void DestroyGameObject(GameObject go)
        {
            if (go._destroyed)
            {
                return;
            }
            DisableTree(go);
            DestroyTree(go);
            Transform t = go.transform;
            if (t.parent != null)
            {
                t.parent._children.Remove(t);
            }
        }

        private static void DisableTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                DisableTree(child.gameObject);
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && mb._awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go._destroyed = true;
            foreach (Component c in go._components)
            {
                c._destroyed = true;
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                return;
            }
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb._awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c._destroyed = true;
            c._gameObject._components.Remove(c);
        }
    }
}
