/*
 * Shows an age-entry dialog whose slider picks an age and whose single accept button stays hidden
 * until the slider first reports a change. The slider calls OnSliderChange by method name, which
 * updates _AgeValue and the label. ClickAccept then writes that age to PlayerPrefs, logs analytics
 * and closes the dialog.
 */
using System.Collections;
using UnityEngine;

public class AgeGateDialog : ConstructedSingleButtonDialogWithSlider
{
	private const int MIN_ALLOWED_AGE = 3;
	/// <summary>
	/// Starts at 0, so the label drawn during Start reads "0" with the plural text until the slider
	/// moves.
	/// </summary>
	private int _AgeValue;

	public override bool BackButtonClosesDialog
	{
		get
		{
			return true;
		}
	}

	private void Start()
	{
		DialogComp.SetBodyTextByKey("SYSTEM_AGE_GATE_DIALOG_BODY");
		DialogComp.TitleWidget.SetTitleByKey("SYSTEM_AGE_GATE_DIALOG_TITLE");

		// The slider finds its callback by name on this GameObject, so renaming OnSliderChange
		// breaks both hooks silently.
		DialogComp._Slider.OnSlideChangeCallbackObject	= this.gameObject;
		DialogComp._Slider.OnSliderChangeMethod 			= "OnSliderChange";
		DialogComp._Slider.OnSliderUpdateMethod				= "OnSliderChange";
		DialogComp._Slider._StepCount 									= 100;
		DialogComp._Slider.value 												= 0f;

		DialogComp._SliderFromLabel.text = DialogComp._SliderFromValue;
		DialogComp._SliderToLabel.text = DialogComp._SliderToValue;

		SetAgeValue();
		DialogComp.SingleButtonWidget.SetTextByKey(ButtonType.Unlock, "SYSTEM_AGE_GATE_DIALOG_BUTTON_ACCEPT");
		DialogComp.SingleButtonWidget.SetHandler(ClickAccept);

		// Hidden here and first shown from OnSliderChange, so a player cannot accept without
		// touching the slider.
		DialogComp.SingleButtonWidget.gameObject.SetActive(false);
	}

	private void SetAgeValue()
	{
		DialogComp._SliderValue.text = string.Format("{0} {1} ", _AgeValue, GameManager.TextManager.GetText(_AgeValue == 1 ? "SYSTEM_AGE_GATE_DIALOG_AGE_SINGULAR" : "SYSTEM_AGE_GATE_DIALOG_AGE_PLURAR", true));
		DialogComp.SetBodyTextByKey("SYSTEM_AGE_GATE_DIALOG_BODY");
		
		if(DialogComp._SliderValue.panel != null)
		{
			DialogComp._SliderValue.panel.SetDirty();
		}
	}
	
	private void OnSliderChange()
	{
		// Maps the 0–1 slider value to whole years and clamps at MIN_ALLOWED_AGE: 0.457 gives 45,
		// while 0.01 gives 1, which is raised to 3.
		_AgeValue = Mathf.Max(MIN_ALLOWED_AGE, (int)(DialogComp._Slider.value * 100f));
		if (_AgeValue >= MIN_ALLOWED_AGE)
		{
			DialogComp.SingleButtonWidget.gameObject.SetActive(true);
			SetAgeValue();
		}
	}

	private IEnumerator WaitThenQuit()
	{
		yield return new WaitForSeconds(0.1f);
		Application.Quit();
	}

	private void ClickAccept()
	{
		// Persists the age immediately; Save flushes it to disk before the dialog closes.
		PlayerPrefs.SetInt(DeviceProfileManager.AGE_GATE_PREF_KEY, _AgeValue);
		PlayerPrefs.Save();
		GameManager.AgeGateManager.LogAnalytics();
		CloseDialog(true);
	}
}
