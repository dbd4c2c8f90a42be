/*
 * In `Start`, flips the button along the chosen axes when its source is exactly a
 * `ButtonMirrorWidgetSource`. It then applies the same text, quest and audio setup as the base
 * adapter.
 */
using UnityEngine;

public class ButtonMirrorWidgetAdapter : ButtonWidgetAdapter
{
	public bool MirrorInX;
	public bool MirrorInY;

	void Start()
	{
		if (CheckSource() && _source != null)
		{
			if (_source.GetType() == typeof(ButtonMirrorWidgetSource))
			{	
				(_source as ButtonMirrorWidgetSource).SetMirror(MirrorInX, MirrorInY);
			}
			
			SetTextByKey(ButtonType.Lock, _LockLocKey);
			SetTextByKey(ButtonType.Unlock, _UnlockLocKey);

			SetQuestId(_QuestId);
			SetAudioClipMap(_AudioClipMap);
		}
	}
}
