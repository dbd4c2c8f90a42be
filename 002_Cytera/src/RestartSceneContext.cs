/*
 * Scene context for the "RestartScene", with the Restart context id. It stores the cache-clearing
 * and re-authentication flags from the constructor and passes them, along with the previous
 * context, to RestartSceneManager when the state is entered.
 */
using UnityEngine;
using static BattleHelper;

public class RestartSceneContext : SceneContext
{
    private bool _clearCaches;
    private bool _reauthenticate;

    public RestartSceneContext(bool clearCaches = false, bool reauthenicate = false)
    {
        _clearCaches = clearCaches;
        _reauthenticate = reauthenicate;
    }

    public override string SceneName { get { return "RestartScene"; } }

    public override SceneContext.SceneContextId ContextId { get { return SceneContext.SceneContextId.Restart; } }

    public override void EnterState(SceneContextId previousContext)
    {
        // The flags fixed at construction decide what the restart manager clears or redoes.
        RestartSceneManager.Instance.Activate(previousContext, _clearCaches, _reauthenticate);
    }

    public override bool HandleBackButton()
    {
        //don't allow backing out at this point, we're relaunching the whole app
        return true;
    }
}
