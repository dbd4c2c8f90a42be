/*
 * Scene context with the LevelUp id; entering and leaving do nothing, not even call base methods.
 */
using Cytera.Core;


public class LevelUpState : BaseCrewContext
{
	public LevelUpState() {

	}

	public override SceneContextId ContextId
	{
		get { return SceneContextId.LevelUp; }
	}

	public override void EnterState(SceneContextId previousContext)
	{
	}

	public override void LeaveState(SceneContextId nextContext)
	{
	}
}
