using Cytera.Core;
using UnityEngine;

/// <summary>
/// Asks the SoundManager to play a clip at a volume.
/// </summary>
public class PlaySoundEvent : BaseEvent
{
    public readonly AudioClip clip;
    public readonly float volume;

    public PlaySoundEvent(AudioClip clip, float volume = 1f)
    {
        this.clip = clip;
        this.volume = volume;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<PlaySoundEvent>)obj).handler(this);
    }
}
