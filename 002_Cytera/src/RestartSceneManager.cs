using UnityEngine;
using Cytera.Core;

/// <summary>
/// Lives in the restart scene: runs the restart chain when the scene is entered, then brings up the
/// reloaded player's messages of the day (as the start-up chain did for the first player) and shows
/// the start screen again, as the splash screen does after the first start.
/// </summary>
public class RestartSceneManager : MonoBehaviour
{
    public GameObject startScreenPrefab;

    private RestartManager _restartManager;

    private static RestartSceneManager _instance;
    public static RestartSceneManager Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void Activate(SceneContext.SceneContextId previousContext, bool clearCaches, bool reauthenticate)
    {
        GameLog.LogAlways("[RestartSceneManager] Restarting from " + previousContext);
        _restartManager = new RestartManager(clearCaches, reauthenticate, OnRestartComplete);
        _restartManager.Execute();
    }

    private void OnRestartComplete(params object[] args)
    {
        _restartManager.Cleanup();
        new ProcessMOTDPostInitAction().Execute();
        GameObject obj = Instantiate(startScreenPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.SetParentWithoutTransforming(this.transform.parent);
    }
}
