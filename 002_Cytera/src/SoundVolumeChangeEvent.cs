/*
 * Event carrying a new sound effects volume, dispatched by casting the handler package to its own
 * type.
 */
using Cytera.Core;


public class SoundVolumeChangeEvent : BaseEvent
{
	public float sfxVolume;
	
    public SoundVolumeChangeEvent(float sfxVolume)
    {
		this.sfxVolume = sfxVolume;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<SoundVolumeChangeEvent>)obj).handler(this);
    }
}
