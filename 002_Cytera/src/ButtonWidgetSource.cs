/*
 * `ButtonType` selects the locked or unlocked label. `ButtonWidgetSource` forwards each call to
 * the controller assigned in `_Button`, and does nothing when none is assigned.
 */
using UnityEngine;

public enum ButtonType
{
	Lock,
	Unlock
}

public class ButtonWidgetSource : MonoBehaviour 
{
	public ButtonWidgetController _Button;
				
	public void SetText(ButtonType type, string text)
	{
		ButtonWidgetController button = this.GetController();
		if (button != null)
		{
			button.SetText(type, text);
		}
	}

    public void SetHandler(GenericClickHandler callback)
    {
        ButtonWidgetController button = this.GetController();
        if (button != null)
        {
            // Assigning the callback replaces any handler set before; it does not add to it.
            button.ButtonHandler.ClickHandler = callback;
        }
    }
	
	public void SetLock(bool locked)
	{
		ButtonWidgetController button = this.GetController();
		if (button != null)
		{
			button.SetLock(locked);
		}		
	}

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        ButtonWidgetController button = this.GetController();
        if (button != null)
        {
            button.SetAudioClipMap(clipMap);
        }
    }

    public void SetQuestId(string questId)
    {
        ButtonWidgetController button = this.GetController();
        if (button != null)
        {
            button.SetQuestId(questId);
        }
    }
	
	/// <summary>
	/// Returns the serialized reference as it is, without any lookup.
	/// </summary>
	private ButtonWidgetController GetController()
	{
        return _Button;
	}
}
