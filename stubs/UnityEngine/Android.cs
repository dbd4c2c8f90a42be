// Stand-in for the game engine's Java bridge (AndroidJavaClass, AndroidJavaObject): there is no Java here, so calls are accepted and return defaults; the ads wrapper's start answers as the ads SDK does (ready).
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject()
        {
        }

        /// <summary>
        /// The app's ads wrapper starts the ads SDK, which tells the game's callback object that it is ready.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "BurstlyWrapper_init")
            {
                GameObject.Find("__InfoManager__").SendMessage("BurstlyCallback", "initialized");
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        /// <summary>default(T); a Java object result is a new stand-in object, so calls on it are accepted too.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
