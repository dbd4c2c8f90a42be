using System.Collections;
using UnityEngine;

/// <summary>
/// A behaviour that needs the game started: DoAwake and DoStart stand for Awake and Start, and both
/// wait until the start-up chain has completed. Once the game runs they come at Awake and Start.
/// </summary>
public abstract class InitDependentMonoBehavior : MonoBehaviour
{
    private bool _awoken;

    private void Awake()
    {
        if (GameManager.IsInitialized)
        {
            _awoken = true;
            DoAwake();
        }
    }

    private void Start()
    {
        if (_awoken)
        {
            DoStart();
        }
        else
        {
            StartCoroutine(WaitForInit());
        }
    }

    private IEnumerator WaitForInit()
    {
        while (!GameManager.IsInitialized)
        {
            yield return null;
        }
        _awoken = true;
        DoAwake();
        DoStart();
    }

    protected virtual void DoAwake()
    {
    }

    protected virtual void DoStart()
    {
    }
}
