/*
 * Applies values from CancelButtonWidgetAdapter to the button's click handler, its audio clip
 * player and a quest-availability component.
 */
using UnityEngine;

public class CancelButtonWidgetSource : MonoBehaviour
{
    #region WIDGET_METHODS


    // Public variables
    //-----------------------
    public GenericButtonHandler ButtonHandler;
    public UIPlayAudioClipMap PlayAudioClipMap;

    //-----------------------
    private AvailableForQuests _questComponent;

    //-------------------
    public void SetHandler(GenericClickHandler callback)
    {
        ButtonHandler.ClickHandler = callback;
    }

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        PlayAudioClipMap.clipMap = clipMap;
    }

    public void SetQuestId(string questId)
    {
        // The AvailableForQuests component is added on the first call only and reused afterwards,
        // so repeated calls change its uniqueId instead of stacking components.
        if(_questComponent == null)
        {
            _questComponent = gameObject.AddComponent<AvailableForQuests>();
        }

        _questComponent.uniqueId = questId;
    }

    #endregion
}
