/*
 * Lets the player enter a new name and submits it to the persistence service. While a request is
 * pending, _buttonsActive blocks both buttons. Success announces the name, runs OnNameChanged and
 * closes. Failure re-enables the buttons, shows the error label and clears the input.
 */
using Cytera.Core;
using UnityEngine;

public class RenameUserDialog : BaseStandardDialog
{
	/// <summary>
	/// Lengths are inclusive, so 2 to 20 characters are accepted.
	/// </summary>
	private const int MIN_LENGTH = 2;
	private const int MAX_LENGTH = 20;
	
	public RenameUserDialogComponent DialogComp;
	public OnCompleteDelegate OnNameChanged;

	private bool _buttonsActive = true;
	
	public override bool BackButtonClosesDialog
	{
		get
		{
			return true;
		}
	}
	
	private void Awake()
	{
		_prefab = LoadDialogPrefab("Dialog/PVP/RenameUserDialog");
		_comp = _prefab.GetComponentInChildren<RenameUserDialogComponent>();
		DialogComp = _comp as RenameUserDialogComponent;
	}

	private void Start()
	{
		_buttonsActive = true;
		DialogComp.ErrorMessageLabel.gameObject.SetActive(false);
		DialogComp.CancelButtonWidget.SetHandler(HandleCancel);
		DialogComp.AcceptButtonWidget.SetHandler(HandleAccept);

		// The restriction text is shown with " A-Z" appended.
		DialogComp.RestrictionLabel.text = string.Format("{0} A-Z", GameManager.TextManager.GetText("PVP_RENAME_LIMITATION", true));
		ResetName();
	}

	private void ResetName()
	{
		DialogComp.NameInput.label.text = string.Empty;
		DialogComp.NameInput.isSelected = true;
	}


	private void HandleAccept()
	{
		if (_buttonsActive)
		{
			// A name of 1 or 21 characters is not sent; focus returns to the input instead.
			if(DialogComp.NameInput.label.text.Length >= MIN_LENGTH && DialogComp.NameInput.label.text.Length <= MAX_LENGTH)
			{
				_buttonsActive = false;
				ServiceLocator.GetService<IPersistenceService>(true).RenameUser(DialogComp.NameInput.label.text, OnNameSaved, OnNameError);
			}
			else
			{
				DialogComp.NameInput.isSelected = true;
			}
		}
	}

	private void OnNameSaved()
	{
		// Reads the name back from the input, which still holds the submitted text on success.
		string msg = GameManager.TextManager.GetTextByKeyWithReplacedToken("PVP_RENAME_CHANGED_ALERT", "NewName", DialogComp.NameInput.label.text);
		GameManager.EventManager.QueueEvent(new FullScreenTextEvent(msg, FlyText.Style.BONUS, null, true));
		if (OnNameChanged != null)
		{
			OnNameChanged();
		}
		CloseDialog(true);
	}

	private void OnNameError(string error)
	{
		// The error string is not shown; only the fixed error label becomes visible.
		_buttonsActive = true;
		DialogComp.ErrorMessageLabel.gameObject.SetActive(true);
		ResetName();
	}

	private void HandleCancel()
	{
		// Cancel is ignored while a rename request is pending.
		if (_buttonsActive)
		{
			CloseDialog(true);
		}
	}
}
