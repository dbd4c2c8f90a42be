/*
 * A dialog with a title, a background and body text. `SetBodyTextByKey` looks up localised text
 * and passes it to `SetBodyText`, which ignores a missing label.
 */
using UnityEngine;

public class GenericConstructedComponent : BaseStandardDialogComponent
{
    public TitleWidgetAdapter TitleWidget;
    public BackgroundWidgetAdapter BackgroundWidget;
    public UILabel BodyText;

	public void SetBodyTextByKey(string locKey)
	{
		// A null or empty key leaves the body text unchanged.
		if (!string.IsNullOrEmpty(locKey))
		{
			string text = GameManager.TextManager.GetTextByKey(locKey);
			SetBodyText(text);
		}
	}
	
	public void SetBodyText(string text)
	{
		if (BodyText != null)
		{
			BodyText.text = text;
		}
	}	
}
