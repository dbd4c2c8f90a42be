// Stand-in for the game engine's Component and Behaviour: a part of a GameObject, with the engine's lookup shortcuts.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public Animation animation => GetComponent<Animation>();

        public Renderer renderer => GetComponent<Renderer>();

        public Collider collider => GetComponent<Collider>();

        public AudioSource audio => GetComponent<AudioSource>();

        public Light light => GetComponent<Light>();

        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        /// <summary>
        /// Goes to the GameObject's version, so when no child holds the component, a bare blank
        /// among them may make one, which Unity's lookup never does.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            _gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            _gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        /// <summary>Turning a script on or off in an active object calls its OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value != _enabled)
                {
                    _enabled = value;
                    Lifecycle.EnabledChanged(this);
                }
            }
        }
    }
}
