using Cytera.Core;

/// <summary>
/// Asks the SoundManager to play a random clip of the map.
/// </summary>
public class PlayAudioClipMapEvent : BaseEvent
{
    public readonly AudioClipMap clipMap;

    public PlayAudioClipMapEvent(AudioClipMap clipMap)
    {
        this.clipMap = clipMap;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<PlayAudioClipMapEvent>)obj).handler(this);
    }
}
