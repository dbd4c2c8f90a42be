using System.Collections;
using Cytera.Core;
using UnityEngine;

/// <summary>
/// The opening text crawl in the Crawl scene, shown until the first mission is mastered. When the
/// crawl has run, or on back, the game goes on to the world select.
/// </summary>
public class CrawlScreenState : SceneContext
{
    private const float CRAWL_SECS = 20f;

    private bool _active;

    public override SceneContextId ContextId
    {
        get { return SceneContextId.Crawl; }
    }

    public override string SceneName
    {
        get { return GameConstants.SCENE_CRAWL; }
    }

    public override void EnterState(SceneContextId previousContext)
    {
        _active = true;
        ServiceLocator.GetService<ICoroutineService>(true).ProcessWork(WaitThenContinue());
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        _active = false;
    }

    public override bool HandleBackButton()
    {
        Continue();
        return true;
    }

    private IEnumerator WaitThenContinue()
    {
        yield return new WaitForSeconds(CRAWL_SECS);
        Continue();
    }

    private void Continue()
    {
        if (_active)
        {
            _active = false;
            GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectContext(null), false));
        }
    }
}
