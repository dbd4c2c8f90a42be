/*
 * Base for mission-screen contexts: subclasses get the scene name MainScene and the
 * MissionSceneManager singleton as their scene manager unless they override these.
 */
using Cytera.Core;
using Cytera.Kelowna.Character;
using UnityEngine;

public abstract class BaseMissionContext: SceneContext
{
    protected BaseMissionContext()
    {
    }

    public override string SceneName
    {
        get { return "MainScene"; }
    }

    public override ISceneManager SceneManager
    {
        get { return MissionSceneManager.Instance; }
    }

    public override void EnterState(SceneContextId previousContext)
    {
        base.EnterState(previousContext);
        // This runs after the base entry logic. Subclasses that call base.EnterState start from
        // cleared mission screens, and those that skip it also skip this clearing.
        MissionSceneManager.Instance.ClearScreens();
    }

    public override void LeaveState(SceneContextId nextContext)
    {
        base.LeaveState(nextContext);
    }
}
