/*
 * Shows a dialog with no buttons, filled with the localized unsupported-device title and body
 * text.
 */
using UnityEngine;
using Cytera.Core;

public class UnsupportedDeviceDialog : ConstructedNoButtonDialog 
{
    private void Start()
    {
        DialogComp.TitleWidget.SetTitleByKey("SYSTEM_UNSUPPORTED_DEVICE_TITLE");
        DialogComp.BodyText.text = GameManager.TextManager.GetText("SYSTEM_UNSUPPORTED_DEVICE_BODY", true);
    }
}
