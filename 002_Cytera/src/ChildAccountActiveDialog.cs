/*
 * Tells the player the account is restricted, with an empty title and one button that closes the
 * dialog.
 */
using UnityEngine;

public class ChildAccountActiveDialog : ConstructedSingleButtonDialog
{
	private string _bodyText;
	
	public override bool BackButtonClosesDialog
	{
		get
		{
			return true;
		}
	}

	private void Start()
	{
		_bodyText = GameManager.TextManager.GetText("RESTRICTED_ACCOUNT_TEXT", true);

		DialogComp.TitleWidget.SetTitle(string.Empty);
		DialogComp.SingleButtonWidget.SetHandler(ClickButton);
		DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "RESTRICTED_ACCOUNT_OK");

		ShowBodyText();
	}

	private void ShowBodyText()
	{
		// The body text is applied only once a prefab has been loaded.
		if (_prefab != null)
		{
			DialogComp.SetBodyText(_bodyText);
		}
	}

	/// <summary>
	/// Passes false to CloseDialog, unlike most dialogs here.
	/// </summary>
	private void ClickButton()
	{
		CloseDialog(false);
	}
}
