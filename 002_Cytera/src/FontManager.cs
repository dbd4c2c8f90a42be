/*
 * Keeps four overridable font faces, each falling back to its default when unset, and registers
 * itself on GameManager in Awake. Setting a face stores the font and queues an UpdateFontsEvent
 * naming that face.
 */
using GameEvents;
using UnityEngine;

public sealed class FontManager : MonoBehaviour
{
	private void Awake()
	{
		GameManager.FontManager = this;
	}

	public Font GetFontByFace(FontManager.Face face)
	{
		switch (face)
		{
		case FontManager.Face.Medium:
			// Unity's overloaded != treats destroyed fonts as null too, so those also fall back to
			// the default.
			return (!(medium != null)) ? defaultMedium : medium;
		case FontManager.Face.Light:
			return (!(lt != null)) ? defaultLight : lt;
		case FontManager.Face.Bold:
			return (!(bold != null)) ? defaultBold : bold;
		case FontManager.Face.Black:
			return (!(black != null)) ? defaultBlack : black;
		default:
			// A value outside the four named faces is handled like Medium.
			return (!(medium != null)) ? defaultMedium : medium;
		}
	}

	public void SetFontByFace(FontManager.Face face, Font font)
	{
		switch (face)
		{
		case FontManager.Face.Medium:
			medium = font;
			break;
		case FontManager.Face.Light:
			lt = font;
			break;
		case FontManager.Face.Bold:
			bold = font;
			break;
		case FontManager.Face.Black:
			black = font;
			break;
		}
		// The event is queued even when face matched no case and nothing was stored.
		GameManager.EventManager.QueueEvent(new UpdateFontsEvent(face));
	}

	public Font defaultMedium;

	public Font defaultLight;

	public Font defaultBold;

	public Font defaultBlack;

	[SerializeField]
	private Font medium;

	[SerializeField]
	private Font lt;

	[SerializeField]
	private Font bold;

	[SerializeField]
	private Font black;

	public enum Face
	{
		Medium,
		Light,
		Bold,
		Black
	}
}
