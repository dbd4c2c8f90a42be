/*
 * Fills the about screen's title and version labels from localized text and platform and network
 * version data when the component starts. It also wires two link buttons so that each opens a
 * configured URL only after the leave-application confirmation calls back.
 */
using UnityEngine;
using Cytera.Core;

public class AboutHandler : MonoBehaviour
{
	public UILabel			aboutTitle;
	public UILabel			clientVersion;

	public GenericButtonHandler cyteraLink;
	public GenericButtonHandler supportLink;

	void Start()
	{
		if (aboutTitle)
		{
			aboutTitle.text = GameManager.TextManager.GetText("ABOUT") + " - " + GameManager.TextManager.GetText("TITLE_NAME");
		}
		if (clientVersion)
		{
			// The version line joins the platform version, the build version and the world
			// version. With versions 1.2, 345 and 6 it reads "<VERSION text>:1.2 - 345 (6)".
			clientVersion.text = GameManager.TextManager.GetText("VERSION") + ":" + ServiceLocator.GetService<IPlatformService>().GetVersion() + " - " + ServiceLocator.GetService<IPlatformService>().GetBuildVersion() + " (" + NetworkUtils.Instance.WorldVersion + ")";
		}
		cyteraLink.ClickHandler = ClickVisit;
		supportLink.ClickHandler = ClickSupport;
	}

	void ClickVisit()
	{
		GameManager.CommonUIManager.VerifyLeaveApplication(OnConfirmVisit, null);
	}

	private void OnConfirmVisit()
	{
		Application.OpenURL(GameManager.DataManager.GetProp("URLVisit"));
	}

	void ClickSupport()
	{
		GameManager.CommonUIManager.VerifyLeaveApplication(OnConfirmSupport, null);
	}

	private void OnConfirmSupport()
	{
		Application.OpenURL(GameManager.DataManager.GetProp("URLSupport"));
	}
}
