using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Use a generic List to support internationalization. 
/// Instead of adding new language handling code manually for each language you add
/// you can use a List in the inspector panel to add a whatever you need.
/// </summary>
public class LanguageHandler : MonoBehaviour 
{
	public UIGrid grid;
	public ButtonWidgetAdapter okButton;
	string startLocale;
	string newLocale;
	

	// Use this for initialization
	void Awake() 
	{
		this.okButton.SetHandler(this.ClickOK);
		this.startLocale = LocaleData.GetLocaleString();
		// Highlight objects are named "Highlight-<locale>". The one for the current locale marks
		// its parent toggle as starting active.
		GameObject highlight = GameObject.Find("Highlight-" + this.startLocale);
		if (highlight != null) {
			highlight.transform.parent.GetComponent<UIToggle>().startsActive = true;
		}
	}

	void ClickOK() {
		// Restarts only when a different locale was picked. Pressing OK with nothing chosen, or
		// with the current locale, does nothing.
		if(this.newLocale != null && string.CompareOrdinal(this.startLocale, newLocale) != 0) {
			LocaleData.OverrideLocale(this.newLocale);
			GameManager.Instance.TryRestart();
		}
	}


	public void SwitchLanguage() {
		// Runs for the toggle being switched off as well, so the value is checked to act only on
		// the one being selected.
		if(UIToggle.current.value) {
			string name = UIToggle.current.name;
			int idx = name.IndexOf('-');
			// The toggle name carries the locale after its first hyphen. A name with no hyphen
			// leaves the previous choice in place.
			if (idx > 0) {
				this.newLocale = name.Substring(idx+1);
			}
			if (UIToggle.current.transform != null && UIToggle.current.transform.childCount > 0) {
				Transform t = UIToggle.current.transform.GetChild(0);
				UISprite sprite = t.GetComponent<UISprite>();
				if (sprite != null) {
					sprite.MarkAsChanged();
				}
			}
		}
	}
}
