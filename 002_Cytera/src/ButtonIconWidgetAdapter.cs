/*
 * A button adapter that, in `Start`, also puts an atlas sprite on the icon when the source is a
 * `ButtonIconWidgetSource`. It then repeats the base text, quest and audio setup.
 */
using UnityEngine;

public class ButtonIconWidgetAdapter : ButtonWidgetAdapter
{
	public UIAtlas atlasName;
	public string iconSpriteName;

	void Start()
	{
		if (CheckSource() && _source != null)
		{
			// This is an exact type comparison, so subclasses of `ButtonIconWidgetSource` are not
			// given the icon.
			if (_source.GetType() == typeof(ButtonIconWidgetSource))
			{	
				(_source as ButtonIconWidgetSource).SetIcon(atlasName, iconSpriteName);
			}
			
			SetTextByKey(ButtonType.Lock, _LockLocKey);
			SetTextByKey(ButtonType.Unlock, _UnlockLocKey);

			SetQuestId(_QuestId);
			SetAudioClipMap(_AudioClipMap);
		}
	}
	
	public void SetIcon(string iconName)
	{
		if (CheckSource() && _source != null && _source.GetType() == typeof(ButtonIconWidgetSource))
		{
			// `iconSpriteName` is updated only when the source matches, so on other buttons it
			// keeps its old value.
			this.iconSpriteName = iconName;	
			(_source as ButtonIconWidgetSource).SetIcon(atlasName, iconName);
		}
	}
}
