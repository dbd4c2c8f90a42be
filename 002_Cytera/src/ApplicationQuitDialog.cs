/*
 * Confirms quitting the app on the two-button dialog prefab loaded in Awake. Yes sits on the left
 * here, the opposite side from ApplicationLeaveDialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class ApplicationQuitDialog : ConstructedTwoButtonDialog
{
	private void Awake()
	{
		LoadPrefab("Dialog/ConstructedTwoButtonDialog");
	}
	
	private void Start()
	{
		DialogComp.LeftButtonWidget.SetHandler(HandleYes);
		DialogComp.RightButtonWidget.SetHandler(HandleNo);
		DialogComp.TitleWidget.SetTitle(GameManager.TextManager.GetText("SYSTEM_QUIT_TITLE", true));
		DialogComp.BodyText.text = GameManager.TextManager.GetText("SYSTEM_QUIT_BODY", true);
		DialogComp.RightButtonWidget.SetText(ButtonType.Unlock, GameManager.TextManager.GetText("SYSTEM_QUIT_NO", true));
		DialogComp.LeftButtonWidget.SetText(ButtonType.Unlock, GameManager.TextManager.GetText("SYSTEM_QUIT_YES", true));
	}
	
	private void HandleYes()
	{
		// Quits without closing the dialog first.
		Application.Quit();
	}
	
	private void HandleNo()
	{
		CloseDialog(true);
	}
	
	public override bool HandleBackButton(BackButtonEvent evt)
	{
		// Back behaves as No and only closes the dialog.
		HandleNo();
		return true;
	}
}
