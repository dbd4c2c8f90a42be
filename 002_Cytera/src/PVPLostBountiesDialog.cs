/*
 * Single-button dialog telling the player their bounties were lost. Closing it queues a change to
 * the PVP main UI state and then closes the dialog.
 */
using UnityEngine;

public class PVPLostBountiesDialog : ConstructedSingleButtonDialogWithImage
{
	/// <summary>
	/// Set on the first close, so repeated taps queue only one state change. Start resets it.
	/// </summary>
	private bool _closing;

	public PVPLostBountiesDialog()
	{
	}

	public override bool BackButtonClosesDialog
	{
		get { return true; }
	}

	private void Start()
	{
		_closing = false;
		
		DialogComp.SingleButtonWidget.SetHandler(HandleClose);
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "PVP_LOST_BOUNTIES_BUTTON");
		
		DialogComp.SetBodyTextByKey("PVP_LOST_BOUNTIES_TEXT");
        DialogComp.TitleWidget.SetTitleByKey("PVP_LOST_BOUNTIES_TITLE");
        NGUITextureUtils.ReplaceTexture(DialogComp.Image, new Cytera.Core.TextureResourceId("motdImageC3PO", "MissionImages", Cytera.Core.TextureResourceId.Size.Normal, -1));
	}

	private void HandleClose()
	{
		if (!_closing)
		{
			_closing = true;
			GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new PVPMainState(), true));
			CloseDialog(false);
		}
	}
}
