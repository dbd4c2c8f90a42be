/*
 * Event carrying a headphones-connected flag; ExecuteHandler passes itself to the typed handler in
 * the package.
 */
using Cytera.Core;


public class HeadphonesEvent : BaseEvent
{
    public bool connected;

    public HeadphonesEvent(bool status)
    {
        connected = status;
    }

    public override bool ExecuteHandler(object obj)
    {
        return ((HandlerPackage<HeadphonesEvent>)obj).handler(this);
    }
}
