/*
 * Purchase result step: entering shows the transaction's reward changes in the completion frame,
 * leaving destroys the active crate, and back acts like Done.
 */
using UnityEngine;

public class StoreDisplayState : BaseStoreState
{
	private IRewardableTransaction _transaction;

	public StoreDisplayState (StoreType storeType, IRewardableTransaction transaction) :base (storeType)
	{
		_transaction = transaction;
	}

	public override SceneContextId ContextId {
		get {
			return SceneContextId.ShopDisplay;
		}
	}

	public override void LeaveState (SceneContextId nextContext)
	{
		base.LeaveState (nextContext);
		StoreSceneManager.Instance.DestroyActiveCrate ();
	}

	public override void EnterState (SceneContextId previousContext)
	{


		// Rewards are read from the transaction when the state is entered, and then the frame is
		// swapped from confirm to display.
		System.Collections.Generic.List<IRewardablePlayerChange> rewards = _transaction.GetRewardableChanges ();
		sceneMgr.PurchaseCompleteFrame.Activate (_storeType, rewards);

		sceneMgr.SwapFromConfirmToDisplayFrame ();
	}

	public override bool HandleBackButton ()
	{
		//Identical to pressing the done button.
		sceneMgr.PurchaseCompleteFrame.DoneWithRewards ();
		return true;
	}

}
