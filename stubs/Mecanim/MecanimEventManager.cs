// Stand-in for the animation-event kit's MecanimEventManager: holds the event data the emitters read.
public static class MecanimEventManager
{
    private static MecanimEventData[] _eventDataSources = new MecanimEventData[0];

    public static void SetEventDataSource(MecanimEventData[] dataSources)
    {
        _eventDataSources = dataSources;
    }
}
