using UnityEngine;

/// <summary>
/// Plays a random clip of its clip map when its object is clicked.
/// </summary>
public class UIPlayAudioClipMap : MonoBehaviour
{
    public AudioClipMap clipMap;

    private void OnClick()
    {
        if (enabled && clipMap != null)
        {
            GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(clipMap));
        }
    }
}
