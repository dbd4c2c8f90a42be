// Stand-in for the animation-event kit's MecanimEventManager: takes the event data; no animation runs here, so no event is emitted from it.
public static class MecanimEventManager
{
    public static void SetEventDataSource(MecanimEventData[] dataSources)
    {
    }
}
