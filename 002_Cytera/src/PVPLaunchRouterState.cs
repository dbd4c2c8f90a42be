/*
 * On entry, runs the pre-battle checks in a fixed order (squad, then shields, then energy), stops
 * at the first that returns false, and starts the battle only when all three pass; each check is
 * given the reset callback.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class PVPLaunchRouterState : BasePVPContext
{
	public PVPLaunchRouterState (BasePVPInstance pvpInstance, OnCompleteDelegate resetUIState)
	{
		_pvpInstance = pvpInstance;
		_resetUIState = resetUIState;
	}

	public override SceneContextId ContextId
	{
		get { return SceneContextId.MissionLaunchRouter; }
	}

	public override void EnterState (SceneContextId previousContext)
	{
		//determine which pop ups to enqueue
		TestBattleStart();
	}

	private void TestBattleStart()
	{
		bool valid = true;
		if(valid)
			valid = _pvpInstance.CheckValidSquad(true, _resetUIState);
		if(valid)
			valid = _pvpInstance.CheckShields(true, ConfirmShields, _resetUIState);
		if(valid)
			valid = GameManager.Player.EnergyManager().CheckEnergy(_pvpInstance, true, _resetUIState);
		if(valid)
			_pvpInstance.StartBattle();
	}

	/// <summary>
	/// Confirms shields, then reruns the whole chain from the squad check.
	/// </summary>
	private void ConfirmShields()
	{
		_pvpInstance.ConfirmShields(true);
		TestBattleStart();
	}

	private BasePVPInstance _pvpInstance;
	private OnCompleteDelegate _resetUIState;
}
