using Cytera.Core;

public class MenuBarHudMessageInstance : BaseHudMessageInstance
{
	public MenuBarHudMessageInstance(HudMessagePrototype proto)
		: base(proto)
	{
	}

	public string GetMessage()
	{
		if (_prototype.text.Count >= 1)
		{
			return GameManager.TextManager.GetTextByKey(_prototype.text[0]);
		}

		return null;
	}

	public string GetImage()
	{
		if (_prototype.images.Count >= 1)
		{
			return _prototype.images[0];
		}

		return null;
	}

	public TextureResourceSwapper ApplyToTexture(UITexture tex, TextureResourceId.Size size)
	{
		// Cleared first so an earlier image never stays shown while loading or when no image is
		// set.
		tex.mainTexture = null;

		string imgName = GetImage();
		if (!string.IsNullOrEmpty(imgName))
		{
			// Images are looked up in the MissionImages group; a failed load is only logged.
			return NGUITextureUtils.ReplaceTexture(tex, new TextureResourceId(imgName, "MissionImages", size))
				.WithErrorHandler((ResourceId id, string errorMSG, bool timedOut, System.Exception ex) =>
				{
					//If we could not load the texture, it's fairly harmless. It probably means the dev did not upload the 
					//texture yet, but used a valid path or they set the wrong image path in the menu bar dialog.
					GameLog.LogAlways("[MenuBarHudMessage] Could not load menu bar mission image: " + errorMSG);
				});
		}
		else
		{
			// Null means no load was started, so callers must check before using the swapper.
			return null;
		}
	}

}
