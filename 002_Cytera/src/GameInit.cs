using System.Collections;
using UnityEngine;
using Cytera.Core;

/// <summary>
/// Create just one time and run the game initialization process
/// </summary>
public class GameInit : MonoBehaviour
{
    public GameObject[] InitPrefabs;
    public GameObject enableOnComplete;
    /// <summary>
    /// Static, so initialization runs once per process even if another GameInit awakes later.
    /// </summary>
    static bool ran = false;

    void Awake()
    {
        if ( !ran ) 
        {
            if( enableOnComplete != null )
            {
                // Kept hidden until every prefab has been spawned.
                enableOnComplete.SetActive(false);
            }

            ran = true;
            StartCoroutine(WaitThenInit());
        }
    }

    private IEnumerator WaitThenInit()
    {
        // Wait for subsystems initialization to be aware of subscriptions
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.25f);

        // create all the needed instances
        foreach( GameObject  prefabToInit in InitPrefabs)
        {
            GameObject prefab =  GameObject.Instantiate(prefabToInit) as GameObject;
            GameLog.Log(string.Format("[GameInit] Initializing {0}", prefab.name), "DEFAULT");
            // Unity appends the 7-character "(Clone)", so "Audio(Clone)" becomes "__Audio__".
            prefab.name = "__" + prefab.name.Substring(0, prefab.name.Length - 7) + "__"; // remove the "(Clone)" text
            if(prefab.name != "__GameManager__")    // locate under ServicesNode except GameManager, because is the parent not accessible
                prefab.transform.parent = GameManager.ServicesNode.transform;
            // Spawned objects outlive scene loads, matching the once-only guard.
            GameObject.DontDestroyOnLoad(prefab);
        }

        if( enableOnComplete != null )
        {
            enableOnComplete.SetActive(true);
        }
    }
}
