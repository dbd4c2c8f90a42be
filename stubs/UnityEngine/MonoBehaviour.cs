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

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Lifecycle.FindMessage(GetType(), methodName, value);
            Coroutine c = StartCoroutine((IEnumerator)Lifecycle.Call(this, method, method.GetParameters().Length == 0 ? null : new[] { value }));
            if (c != null)
            {
                c._methodName = methodName;
            }
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, c => c._root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c._methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        /// <summary>Calls the named method (any access) after time seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Coroutines.Invoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Coroutines.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Coroutines.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Coroutines.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Coroutines.IsInvoking(this, methodName);
        }
    }
}
