/*
 * UI state that shows an opened crate. It holds the reward changes taken from a purchase, and on
 * entry it retitles the bar, swaps in the crate-open container and passes the rewards to that
 * frame. Back returns to the PVP main state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPCrateOpenState : BasePVPContext {

	private List<IRewardablePlayerChange> _rewards;

	public PVPCrateOpenState(List<IRewardablePlayerChange> rewards)
	{
		_rewards = rewards;
	}

	public override SceneContextId ContextId 
	{
		get
		{
			return SceneContextId.PVPCrateOpen;
		}
	}

	public override void EnterState (SceneContextId previousContext)
	{
		//Update the title
		TitleBar.SetText(GameManager.TextManager.GetText("PVP_CRATE_PURCHASED"));

		//Display new container
		sceneMgr.SwapFrames(sceneMgr.crateOpenContainer);

		// Trigger menu reward animation
		sceneMgr.crateOpenFrame.Activate(_rewards); 
	}
	
	public override bool HandleBackButton ()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState())); 
		return true;
	}
}
