/*
 * Holds the icon's button handler and audio player, and sets the clip map the audio player uses.
 */
using UnityEngine;

public class IconWidgetController : MonoBehaviour 
{
    public GenericButtonHandler ButtonHandler;
    public UIPlayAudioClipMap PlayAudioClipMap;

    void Awake() 
    {
    }

    #region Button Methods

    public void SetAudioClipMap(AudioClipMap clipMap)
    {
        PlayAudioClipMap.clipMap = clipMap;
    }

    #endregion
}
