/*
 * Holds a text string, a FlyText style and an optional AudioClipMap, which is null when omitted.
 */
using Cytera.Core;
using UnityEngine;

public class FullScreenTextEvent : BaseEvent
{
	public AudioClipMap clipMap;

	private string text;

	private bool alreadyLocalized;

	public FlyText.Style style { get; private set; }

	public FullScreenTextEvent(string text, FlyText.Style style, AudioClipMap clipMap = null, bool alreadyLocalized = false)
	{
		this.text = text;
		this.alreadyLocalized = alreadyLocalized;
		this.clipMap = clipMap;
		this.style = style;
	}

	/// <summary>
	/// Returns the stored text directly when alreadyLocalized is true; otherwise it looks the text
	/// up through GameManager.TextManager.GetText, using the stored text as the key, on every call.
	/// </summary>
	public string GetLocalizedText()
	{
		if (alreadyLocalized)
		{
			return text;
		}

		return GameManager.TextManager.GetText(text, true);
	}

	public override bool ExecuteHandler(object obj)
	{
		return ((HandlerPackage<FullScreenTextEvent>)obj).handler(this);
	}
}
