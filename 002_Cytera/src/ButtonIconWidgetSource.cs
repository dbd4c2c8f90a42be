/*
 * Points the icon sprite at the given atlas and sprite name.
 */
using UnityEngine;

public class ButtonIconWidgetSource : ButtonWidgetSource
{
	public UISprite icon;

	public void SetIcon(UIAtlas atlasName, string iconName)
	{		
		this.icon.atlas = atlasName;
		this.icon.spriteName = iconName;
	}
}
