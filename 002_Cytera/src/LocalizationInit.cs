/*
 * Startup steps for locale-specific fonts and text, each finishing by calling CompleteAction. The
 * font step looks up a font resource name for the current locale, loads it asynchronously and
 * applies that single font to all four faces, passing null when no name is configured or the load
 * fails. The text steps load the locale's game text file, process loaded text, or install a
 * bundled fallback text asset and process it at once.
 */
using UnityEngine;
using Cytera.Core;

public abstract class CommonAcquireFontInitAction : GameInitAction
{
	protected CommonAcquireFontInitAction() 
		:base()
	{
	}

	public override void Execute()
	{
		string locale = LocaleData.GetLocaleString();
		string resourceName = LocaleData.GetFontResourceName(locale);

		// A locale without a font resource name skips loading and takes the same null path as a
		// failed load.
		if(resourceName != null)
		{
			ResourceId id = new ResourceId(resourceName, "Fonts", -1);
			ServiceLocator.GetService<IResourceService>(true).LoadResource<Font>(id, 
				delegate(ResourceId rid, Font updateFont) 
				{ 
					FontLoaded(updateFont);
				}, 
				delegate(ResourceId rid, string errorMSG, bool timedOut, System.Exception ex)
				{
					// On failure a log is written and the default fonts are used, so this
					// action still finishes.
					GameLog.LogAlways(string.Format("Failed to retrieve font {0} from the resources system. Error was '{1}'.", rid, errorMSG));
					FontLoaded(null);
				}
			);
		}
		else
		{
			FontLoaded(null);
		}
	}

	protected void FontLoaded(Font updateFont)
	{
		// The same font is applied to all four faces, and a null argument is passed through
		// unchanged.
		GameManager.FontManager.SetFontByFace(FontManager.Face.Black, updateFont);
		GameManager.FontManager.SetFontByFace(FontManager.Face.Medium, updateFont);
		GameManager.FontManager.SetFontByFace(FontManager.Face.Bold, updateFont);
		GameManager.FontManager.SetFontByFace(FontManager.Face.Light, updateFont);

		// Completion comes only after all four faces are set, so later steps see the fonts in
		// place.
		CompleteAction();
	}
}

public abstract class CommonAcquireLocalizationAction : GameInitAction
{
	protected CommonAcquireLocalizationAction() 
		:base()
	{
	}

	public override void Execute()
	{
		string locale = LocaleData.GetLocaleString();

		GameManager.TextManager.LoadFile(locale, "game_text", 
			delegate(ResourceId id, TextAsset resource) 
			{ 
				// Completion happens only inside this success delegate; no failure delegate is
				// supplied.
				CompleteAction();
			},
			null
		);
	}
}

public abstract class CommonProcessLocalizationAction : GameInitAction
{
	protected CommonProcessLocalizationAction() 
		:base()
	{
	}

	public override void Execute()
	{
		GameManager.TextManager.ProcessBasic(true);
		CompleteAction();
	}
}

public abstract class CommonInitializeDefaultLocalizationAction : GameInitAction
{
	protected CommonInitializeDefaultLocalizationAction() 
		:base()
	{

	}

	public override void Execute()
	{
		// The bundled asset is loaded synchronously from Resources, so this step completes in the
		// same call.
		GameManager.TextManager.SetTextAsset(Resources.Load<TextAsset>("fallback_text/fallback_text"));
		GameManager.TextManager.ProcessBasic(true);
		CompleteAction();
	}

}
