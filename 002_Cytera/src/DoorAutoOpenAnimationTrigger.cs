using UnityEngine;

/// <summary>
/// Put on a door that Connection.ApplyFillMode builds for an auto-open doorway. The door opens by
/// itself, once, when the camera comes within openDistance: its first clip plays and its sound
/// plays, as AnimateDoor does for an opening.
/// </summary>
public class DoorAutoOpenAnimationTrigger : MonoBehaviour
{
    /// <summary>
    /// One second ahead of the camera at the default move speed of AStarTo.
    /// </summary>
    public float openDistance = AStarTo.DEFAULT_MOVE_SPEED;

    private void Update()
    {
        Camera camera = Camera.main;
        if (camera == null || (camera.transform.position - transform.position).magnitude > openDistance)
        {
            return;
        }

        enabled = false;

        Animation anim = GetComponentInChildren<Animation>();
        if (anim != null)
        {
            anim.Play();
        }

        AudioClipMapContainer sfxContainer = GetComponentInChildren<AudioClipMapContainer>();
        if (sfxContainer != null)
        {
            GameManager.EventManager.QueueEvent(new PlayAudioClipMapEvent(sfxContainer.clipMap));
        }
    }
}
