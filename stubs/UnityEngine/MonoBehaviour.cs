// Stand-in for the game engine's MonoBehaviour: the script base class, with coroutines and delayed calls (Invoke).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        /// <summary>OnEnable has run and OnDisable has not run since.</summary>
        internal bool _onEnabled;

        /// <summary>Runs the routine up to its first yield now, then from the frame loop. An inactive object cannot start one.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        /// <summary>Calls the named method (any access) after time seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Coroutines.Invoke(this, methodName, time);
        }
    }
}
