/*
 * Applies tab settings. The caption text, its color and the border color are set directly on the
 * tab's label and sprite. The button text, click handler, lock state, audio clip map and quest id
 * are forwarded to the ButtonWidgetController assigned as _Button. The forwarded calls are skipped
 * when no controller is assigned; the tab setters expect their label and sprite to be set.
 */
using UnityEngine;

public class TabbedButtonWidgetSource : MonoBehaviour
{
    
    //----------------------
    public ButtonWidgetController _Button;
    public UILabel TabText;
    public UISprite TabBorder;

    //-------------------
    public void SetTabText(string title)
    {        
        TabText.text = title;
        
    }
    public void SetTabTextColor(Color targetColor)
    {
        TabText.color = targetColor;
    }
    public void SetTabBorderColor(Color targetColor)
    {
        TabBorder.color = targetColor;
    }

    public void SetText(ButtonType type, string text)
    {
        ButtonWidgetController controller = GetController();
        
        if(controller != null)
        {
            controller.SetText(type, text);
        }
    }

	public void SetHandler(GenericClickHandler callback)
	{
		ButtonWidgetController controller = GetController();
		if (controller != null)
		{
			// The callback replaces any earlier ClickHandler instead of being added to it.
			controller.ButtonHandler.ClickHandler = callback;
		}
	}

    public void SetLock(bool locked)
    {
        ButtonWidgetController controller = GetController();
        
        if(controller != null)
        {
            controller.SetLock(locked);
        }
    }

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        ButtonWidgetController controller = GetController();

        if(controller != null)
        {
            controller.SetAudioClipMap(clipMap);
        }
    }

    public void SetQuestId(string questId)
    {
        ButtonWidgetController controller = GetController();

        if(controller != null)
        {
            controller.SetQuestId(questId);
        }
    }

    private ButtonWidgetController GetController()
    {        
        return _Button;
    }
}
