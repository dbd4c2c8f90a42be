// Stand-in for the UI kit's EventDelegate: a callback, or a target's method by name, kept in the lists that widgets fire.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;

    private Callback _callback;
    // A target's method is stored with its widget, so a copy calls the copy's target.
    [SerializeField] private MonoBehaviour _target;
    [SerializeField] private string _methodName;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _methodName = methodName;
    }

    /// <summary>
    /// Calls the callback, or the target's parameterless method of that name (of any visibility).
    /// A destroyed target is skipped.
    /// </summary>
    public void Execute()
    {
        if (_callback != null)
        {
            _callback();
        }
        else if (_target != null)
        {
            MethodInfo method = _target.GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(_target, null);
            }
        }
    }

    /// <summary>
    /// Adds the callback unless the list already holds it; either way it gets the one-shot flag.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (callback == null)
        {
            return null;
        }
        EventDelegate del = list.Find(d => d._callback == callback);
        if (del == null)
        {
            del = new EventDelegate(callback);
            list.Add(del);
        }
        del.oneShot = oneShot;
        return del;
    }

    /// <summary>
    /// Executes the list in order, removing one-shot delegates after they run. A callback may change
    /// the list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            del.Execute();
            if (i >= list.Count)
            {
                break;
            }
            if (list[i] != del)
            {
                continue;
            }
            if (del.oneShot)
            {
                list.RemoveAt(i);
                continue;
            }
            ++i;
        }
    }
}
