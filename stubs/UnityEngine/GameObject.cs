// Stand-in for the game engine's GameObject: a named node holding components, active state, tag, layer and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>Part of a prefab or blank prefab: outside the scene, never awakened or updated.</summary>
        internal bool _isPrefab;
        internal bool _keepOnLoad;
        /// <summary>A blank prefab of unknown content, or a copy of one: asked for a component it lacks, it makes one.</summary>
        internal bool _bare;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        /// <summary>A new object with those components, each awakened as AddComponent does.</summary>
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool isPrefab)
        {
            this.name = name;
            tag = "Untagged";
            _isPrefab = isPrefab;
            Transform t = new Transform();
            t._gameObject = this;
            _components.Add(t);
            if (!isPrefab)
            {
                EngineLoop._objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Takes any string, while Unity rejects a tag that is not defined in its tag list.
        /// </summary>
        public string tag { get; set; }

        public Animation animation => GetComponent<Animation>();

        public Renderer renderer => GetComponent<Renderer>();

        public Collider collider => GetComponent<Collider>();

        public AudioSource audio => GetComponent<AudioSource>();

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return _activeSelf && !_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            Lifecycle.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = Lifecycle.Attach(this, componentType);
            if (!_isPrefab && activeInHierarchy)
            {
                Lifecycle.AwakeObject(this);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(typeof(T), found, false, false);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        /// <summary>Depth first over this object and its active descendants; else made by a bare blank among them.</summary>
        public Component GetComponentInChildren(Type type)
        {
            // When the search finds nothing, a bare blank among these objects may make the
            // component. Unity's GetComponentInChildren never adds a component; it gives null.
            return FindInChildren(type) ?? Blanks.OnDemandIn(this, type, false);
        }

        private Component FindInChildren(Type type)
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            Component c = GetComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in transform._children)
            {
                c = child.gameObject.FindInChildren(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(typeof(T), found, true, includeInactive);
            // Unlike Unity, an empty result may be filled by a bare blank that makes the
            // component, so the array then holds that one new component.
            Component made = found.Count == 0 ? Blanks.OnDemandIn(this, typeof(T), includeInactive) : null;
            if (made != null)
            {
                found.Add((T)(object)made);
            }
            return found.ToArray();
        }

        private void Collect<T>(Type type, List<T> found, bool children, bool includeInactive)
        {
            if (children && !includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    found.Add((T)(object)c);
                }
            }
            if (children)
            {
                foreach (Transform child in transform._children)
                {
                    child.gameObject.Collect(type, found, true, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the named method on every script of this object; an inactive object gets nothing.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                MethodInfo m = Lifecycle.FindMessage(mb.GetType(), methodName, value);
                if (m != null)
                {
                    received = true;
                    Lifecycle.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            return received;
        }

        /// <summary>An active scene object by name, or by path ("A/B") from a root.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop._objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (name.Contains('/'))
                {
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (go.transform.parent == null && go.name == path.Substring(0, slash))
                    {
                        Transform t = go.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                else if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop._objects)
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
