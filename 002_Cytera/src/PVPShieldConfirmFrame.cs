/*
 * Shield variant of the shared confirm frame. It sets a localized button text and activation
 * message key, returns to shield selection on reset, and goes to the PVP main state after a
 * purchase.
 */
using UnityEngine;
using Cytera.Valrevex.Common;

public class PVPShieldConfirmFrame : BaseCrateConfirmFrame 
{

	protected override void CustomActivate ()
	{
		buttonText = GameManager.TextManager.GetText("PVP_SHIELD_SELECT_BUTTON");
		fullScreenTextKey = "SHIELDS_ACTIVATED";
	}
	
	protected override void ResetUIState ()
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPShieldSelectState(), false));
	}
	
	protected override void HandlePurchase (IPlayerTransaction tran)
	{
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState ()));
	}

}
