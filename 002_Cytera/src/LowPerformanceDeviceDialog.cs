/*
 * Shows a fixed low-performance-device notice whose button closes the dialog.
 */
using UnityEngine;

public class LowPerformanceDeviceDialog : ConstructedSingleButtonDialog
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
		DialogComp.SetBodyTextByKey("SYSTEM_LOW_PERF_DEVICE_BODY");
		DialogComp.TitleWidget.SetTitleByKey("SYSTEM_LOW_PERF_DEVICE_TITLE");
		DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_LOW_PERF_DEVICE_BUTTON");
		DialogComp.SingleButtonWidget.SetHandler(ClickButton);
	}

	private void ClickButton()
	{
		CloseDialog(true);
	}
}
