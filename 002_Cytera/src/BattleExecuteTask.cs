/*
 * Task units for a TaskManager: each task does its work, then calls NextTask to have its manager
 * run the next task. SimpleCallbackTask runs a delegate's coroutine on the ICoroutineService.
 */
using System.Collections;
using Cytera.Core;
using UnityEngine;

public abstract class IExecutableTask
{
    public TaskManager manager;

    public abstract void Execute();

    public IExecutableTask(TaskManager mgr)
    {
        manager = mgr;
    }

    protected void NextTask()
    {
        if (manager != null)
        {
            manager.ExecuteNext();
        }
        else
        {
            GameLog.LogError("Task " + this + " tried to execute next task, but task manager was null.");
        }
    }
}

public class SimpleCallbackTask : IExecutableTask
{
    public delegate IEnumerator CallbackDelegate();
    private CallbackDelegate _callback;

    public SimpleCallbackTask(TaskManager mgr, CallbackDelegate callback) : base(mgr)
    {
        _callback = callback;
    }
    
    public override void Execute()
    {
        ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(DoCallback());
    }

    IEnumerator DoCallback()
    {
        IEnumerator ie = _callback();
        // Re-yields each value from the delegate's enumerator so its waits still apply, and moves
        // on to NextTask only once that enumerator is exhausted.
        while (ie.MoveNext())
            yield return ie.Current;

        NextTask();
    }
}
