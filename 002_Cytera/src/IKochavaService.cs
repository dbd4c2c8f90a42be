using System.Collections;

/// <summary>
/// Install attribution events.
/// </summary>
public interface IKochavaService
{
    void FireEvent(string eventName, string eventData);
    void FireEvent(Hashtable properties);
}
