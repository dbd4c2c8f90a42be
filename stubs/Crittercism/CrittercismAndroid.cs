// Stand-in for the crash-report plug-in's CrittercismAndroid: accepts the set-up and breadcrumbs, and reports nothing.
using UnityEngine;

public static class CrittercismAndroid
{
    public static void Init(string appId, bool delaySendingAppLoad, bool shouldCollectLogcat, string customVersionName)
    {
        Debug.Log("[CrittercismAndroid] crash reports are not sent");
    }

    public static void Update()
    {
    }

    public static void LeaveBreadcrumb(string breadcrumb)
    {
    }
}
