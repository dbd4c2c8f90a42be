/*
 * UI state that shows the crate confirm frame for one store item. On entry it retitles the bar,
 * swaps in the confirm container and activates the frame with the item given to the constructor,
 * while Back returns to the PVP main state.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class PVPCrateConfirmState : BasePVPContext {

	private StoreItemInstance _storeItem;

	public PVPCrateConfirmState(StoreItemInstance storeItem)
	{
		_storeItem = storeItem;
	}

	public override SceneContextId ContextId
	{
		get
		{
			return SceneContextId.PVPCrateConfirm;
		}
	}

	public override void EnterState (SceneContextId previousContext)
	{
		//Update the title
		TitleBar.SetText(GameManager.TextManager.GetText("PVP_CRATE_CONFIRM"));

		sceneMgr.SwapFrames(sceneMgr.crateConfirmContainer);
		sceneMgr.crateConfirmFrame.Activate(_storeItem);

	}
	
	public override bool HandleBackButton ()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState())); 
		return true;
	}
	
}
