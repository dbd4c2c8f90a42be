/*
 * Fills a one-button dialog with the localized unsupported-client title, body and button text, and
 * wires the button to open a store link.
 */
using UnityEngine;
using Cytera.Core;

public class UnsupportedClientVersionDialog : ConstructedSingleButtonDialog,
    IErrorDialog
{
    private void Start()
    {
        DialogComp.TitleWidget.SetTitleByKey("SYSTEM_UNSUPPORTED_CLIENT_TITLE");
        DialogComp.BodyText.text = GameManager.TextManager.GetText("SYSTEM_UNSUPPORTED_CLIENT_BODY", true);        
        DialogComp.SingleButtonWidget.SetHandler(new GenericClickHandler(ClickButton));
        DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_UNSUPPORTED_CLIENT_BUTTON");
    }

    /// <summary>
    /// IsAmazonClient chooses which pair of sources to use. The server data property is tried
    /// first, then the configured fallback. If both are empty, the click does nothing.
    /// </summary>
    private void ClickButton() 
	{
		string appLink = null;

		if (ServiceLocator.GetService<IPlatformService>(false).IsAmazonClient())
		{
			appLink = GameManager.DataManager.GetProp("RateAppAmazon", false);
			if (string.IsNullOrEmpty(appLink))
			{
				appLink = Configure.GetString("FALLBACK_APP_LINK_AMAZON", null);
			}
		}
		else
		{
			appLink = GameManager.DataManager.GetProp("RateAppAndroid", false);
			if (string.IsNullOrEmpty(appLink))
			{
				appLink = Configure.GetString("FALLBACK_APP_LINK_ANDROID", null);
			}
		}

		if (!string.IsNullOrEmpty(appLink))
		{
			Application.OpenURL(appLink);
		}
	}

	
	public void SetError(string errorText, bool showDefault=true)
	{
	}
}
