/*
 * Shows an error and sends the UI back to mission world select instead of closing. SetError may
 * run before or after Start, because both re-render through ShowErrorText.
 */
using UnityEngine;

public class ResetToMainErrorDialog : ConstructedSingleButtonDialog, IErrorDialog
{
	private string _errorText;
	/// <summary>
	/// English fallback, used only until Start replaces it with the localized SYSTEM_ERROR_BODY.
	/// </summary>
	private string _defaultText = "We encountered an error.";
	private bool _showDefault = true;
		
	private void Start()
	{
		_defaultText = GameManager.TextManager.GetText("SYSTEM_ERROR_BODY", true);

		DialogComp.TitleWidget.SetTitleByKey("SYSTEM_ERROR_TITLE");
		DialogComp.SingleButtonWidget.SetHandler(ClickButton);
		DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_ERROR_BUTTON");

		ShowErrorText();
	}
	
	public void SetError(string errorText, bool showDefault = true)
	{
		_errorText = errorText;
		_showDefault = showDefault;
		ShowErrorText();
	}
		
	private void ShowErrorText()
	{
		// Relies on Unity's object truth test, so nothing renders until a prefab exists.
		if (_prefab)
		{
			string errorText;
	
			if (_showDefault)
			{
				errorText = _defaultText;
				if (_errorText != null)
				{
					// With showDefault, the body is the default text, then a blank line, the
					// caption and the error; with a null error only the default text shows.
					errorText = string.Format("{0}\n\n{1} {2}", errorText, GameManager.TextManager.GetText("SYSTEM_ERROR_CAPTION", true), _errorText);
				}
			}
			else
			{
				errorText = string.Format("{0} {1}", GameManager.TextManager.GetText("SYSTEM_ERROR_CAPTION", true), _errorText);
			}
			
			DialogComp.SetBodyText(errorText);
		}
	}
	
	private static void ClickButton()
	{
		// Queues a state change back to mission world select; the dialog is not closed here.
		GameManager.EventManager.QueueEvent(new ChangeUIStateEvent(new MissionWorldSelectContext(), false));
	}

	public override bool HandleBackButton(BackButtonEvent evt)
	{
		ClickButton();
		return true;
	}
}
