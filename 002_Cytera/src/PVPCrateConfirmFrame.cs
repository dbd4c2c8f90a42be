/*
 * Crate-purchase variant of the shared confirm frame. It sets the button text and purchase message
 * key, returns to the PVP main state on reset, and opens the crate with the transaction's reward
 * changes.
 */
using UnityEngine;
using Cytera.Valrevex.Common;
using System.Collections.Generic;

public class PVPCrateConfirmFrame : BaseCrateConfirmFrame
{
	

	protected override void CustomActivate ()
	{
		buttonText = "BUY";
		fullScreenTextKey = "PACK_PURCHASED";
	}
	
	protected override void ResetUIState ()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), false));
	}
	
	protected override void HandlePurchase (IPlayerTransaction tran)
	{
		IRewardableTransaction tranRewardable = tran as IRewardableTransaction; 
		// A transaction that is not rewardable queues nothing.
		if( tranRewardable != null )
		{
				List<IRewardablePlayerChange> rewardItems = tranRewardable.GetRewardableChanges();
				GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPCrateOpenState(rewardItems)));
		}
	}
}
