/*
 * Calls the assigned click delegate on click or DoClick, but only while the component is enabled
 * and a delegate is set.
 */
using UnityEngine;

public class GenericButtonHandler : MonoBehaviour 
{
public GenericClickHandler ClickHandler;

    public void DoClick()
    {
        OnClick();
    }

    void OnClick()
	{
		if (enabled && ClickHandler != null)
		{
            ClickHandler();
		}
	}
}
