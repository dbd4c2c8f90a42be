/*
 * Shows a fixed low-memory warning whose button closes the dialog.
 */
using UnityEngine;

public class LowMemoryWarningDialog : ConstructedSingleButtonDialog
{
	public override bool BackButtonClosesDialog
	{
		get
		{
			return true;
		}
	}

	private void Start()
	{
		DialogComp.SetBodyTextByKey("SYSTEM_MEMORY_WARNING_BODY");
		DialogComp.TitleWidget.SetTitleByKey("SYSTEM_MEMORY_WARNING_TITLE");
		DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_MEMORY_WARNING_BUTTON");
		DialogComp.SingleButtonWidget.SetHandler(ClickButton);
	}

	private void ClickButton()
	{
		CloseDialog(true);
	}
}
