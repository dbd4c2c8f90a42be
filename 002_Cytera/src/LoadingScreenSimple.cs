/*
 * Outlives the current scene, then destroys itself when the next level loads.
 */
using UnityEngine;

public class LoadingScreenSimple : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnLevelWasLoaded(int index)
    {
        Destroy(gameObject);
    }
}
