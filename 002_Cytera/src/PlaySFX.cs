/*
 * Loads an audio clip by Resources path when the instruction is built. On Execute it queues a
 * PlaySoundEvent with that clip and volume and completes without waiting for playback.
 */
using UnityEngine;

public class PlaySFX : AbstractInstruction
{
    private readonly string _sfxName;
    private readonly string _id;
    private readonly float _volume;
    private readonly bool _looping;

    private readonly AudioClip clip;

    public PlaySFX(string sfxName, string id, float volume, bool looping)
    {
        _sfxName = sfxName;
        _id = id;
        _volume = volume;
        _looping = looping;

        // Because loading happens in the constructor, a bad path raises FatalError when the script
        // is built, not when it runs.
        clip = Resources.Load(_sfxName) as AudioClip;

        if (clip == null)
        {
            FatalError("PlaySFX references an unknown clip: " + _sfxName);
        }
    }

    public override void Execute()
    {
        state = ActivityScriptSequencer.SequenceState.COMPLETED;
        PlayAudioSFX(_id, clip, _looping, _volume);
    }

    public static void PlayAudioSFX(string id, AudioClip clip, bool looping = false, float volume = 1f)
    {
        GameManager.EventManager.QueueEvent(new PlaySoundEvent(clip, volume));
    }

    public override void Update()
    {
    }
}
