/*
 * Singleton that keeps one scene manager active at a time: a swap deactivates the current manager,
 * stores the new one and activates it.
 */
using UnityEngine;
using Cytera.Evergreen.Launch;

public class MainSceneManager : InitDependentMonoBehavior
{
    private ISceneManager _currentManager;

    private static MainSceneManager _instance;
    public static MainSceneManager Instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// Instance stays null until DoAwake runs, and before then SwapManager does nothing.
    /// </summary>
    protected override void DoAwake()
    {
        _instance = this;
    }

    public static void SwapManager(ISceneManager manager)
    {
        if (_instance != null)
        {
            _instance.DoSwapManager(manager);
        }
    }

    private void DoSwapManager(ISceneManager manager)
    {
        // Passing the manager that is already current is a no-op, so it is not reactivated.
        if (manager != _currentManager)
        {
            if(_currentManager != null)
                _currentManager.Deactivate();
                
            _currentManager = manager;
            _currentManager.Activate();
        }
    }
}
