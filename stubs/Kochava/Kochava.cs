// Stand-in for the attribution SDK's Kochava: events are logged, not sent.
using System.Collections;
using UnityEngine;

public static class Kochava
{
    public static void FireEvent(string eventName, string eventData)
    {
        Debug.Log("[Kochava] " + eventName + " " + eventData);
    }

    public static void FireEvent(Hashtable properties)
    {
        Debug.Log("[Kochava] event with " + properties.Count + " properties");
    }
}
