/*
 * Event carrying a new music volume; ExecuteHandler casts the handler package to its own type and
 * returns what the handler returns.
 */
using Cytera.Core;


public class MusicVolumeChangeEvent : BaseEvent
{
    public float musicVolume;

    public MusicVolumeChangeEvent(float musicVolume)
    {
        this.musicVolume = musicVolume;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<MusicVolumeChangeEvent>)obj).handler(this);
    }
}
