/*
 * Shows a blocking no-connection notice. Showing it pauses the glass pane and starts a connection
 * test. When that test calls Reconnected, the dialog closes and the pause is lifted.
 */
using UnityEngine;

public class NoConnectionDialog : BaseStandardDialog
{	
	public NoConnectionDialogComponent DialogComp;
	
	private void Awake()
	{
		_prefab = LoadDialogPrefab("Dialog/NoConnectionDialog");
		_comp = _prefab.GetComponentInChildren<NoConnectionDialogComponent>();
		DialogComp = _comp as NoConnectionDialogComponent;
	}

	protected override void DoShow()
	{
		base.DoShow();
		GameManager.GlassPaneManager.Pause(true);
		// Reconnected is the only path shown that closes this dialog or unpauses the glass pane.
		GameManager.ConnectionManager.TestConnection(Reconnected, false);
	}

	private void Start()
	{
		DialogComp.BodyText.text = GameManager.TextManager.GetText("SYSTEM_NO_CONNECTION_BODY1", true);
		DialogComp.SubText.text = GameManager.TextManager.GetText("SYSTEM_NO_CONNECTION_BODY2", true);
	}
	
	private void Reconnected()
	{
		CloseDialog(false);
		GameManager.GlassPaneManager.Pause(false);
	}

	public override bool HandleBackButton(BackButtonEvent evt)
	{
		// Swallows the back button without closing, so the player cannot dismiss this dialog.
		return true;
	}
}
