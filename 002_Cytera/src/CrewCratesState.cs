/*
 * Crew crates context; entering it always throws an ApplicationException with the message
 * DEPRECATED.
 */
using System;

public class CrewCratesState : BaseCrewState
{
    public override SceneContextId ContextId
    {
        get
        {
            return SceneContextId.CrewCrates;
        }
    }

    public override void EnterState(SceneContextId previousContext)
    {
        throw new ApplicationException("DEPRECATED");
    }
}
