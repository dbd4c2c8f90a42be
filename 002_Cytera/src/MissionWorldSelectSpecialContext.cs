/*
 * Opens world selection on the first special world. The constructor moves the bank's focus there,
 * and entering the state recentres the world grid.
 */
using Cytera.Valrevex.Common;
using Cytera.Valrevex.Common.SEDShared;

public class MissionWorldSelectSpecialContext : MissionWorldSelectContext
{
	public MissionWorldSelectSpecialContext() : base(null)
	{
		var bank = MissionSceneManager.Instance.worldBank;
		bank.SetFocusToSpecial();
	}

	public override void EnterState(SceneContextId previousContext)
	{
		base.EnterState(previousContext);
		var grid = MissionSceneManager.Instance.worldGrid;
		var centering = grid.GetComponent<UICenterOnChild>();
		centering.Recenter();
	}
}
