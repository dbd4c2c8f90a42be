/*
 * UI state for choosing a shield. On entry it retitles the bar, swaps in the shield container and
 * has its frame redraw from the shop, and Back returns to the PVP main state.
 */
using UnityEngine;

public class PVPShieldSelectState : BasePVPContext 
{
	public override SceneContextId ContextId 
	{
		get
		{
			return SceneContextId.PVPShieldSelect;
		}
	}
	
	public override void EnterState (SceneContextId previousContext)
	{
		TitleBar.SetText(GameManager.TextManager.GetText("PVP_SHIELD_SELECT_TITLE"));
		sceneMgr.SwapFrames(sceneMgr.shieldSelectContainer);
		sceneMgr.shieldSelectFrame.DrawScreen();
	}
	
	public override bool HandleBackButton ()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState())); 
		return true;
	}
}
