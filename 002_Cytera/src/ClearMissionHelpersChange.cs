/*
 * A player change that clears the friend manager's battle lists when executed and serializes as
 * "clearMissionHelpers" with no extra data.
 */
using UnityEngine;

public class ClearMissionHelpersChange : IPlayerChange
{
	public ClearMissionHelpersChange ()
	{

	}
	
	protected override void DoExecute ()
	{
		GameManager.Player.FriendManager().ClearBattleLists();
	}
	
	protected override string JsonKey ()
	{
		return "clearMissionHelpers";
	}
	
	protected override void DoGenerateJson ()
	{
	}
}
