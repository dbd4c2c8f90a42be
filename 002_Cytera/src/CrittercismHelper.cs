/*
 * Records breadcrumbs for crash reporting. Each call bumps a running count, rebuilds a trail of
 * the five most recent crumbs and asks the crash tracker to store crumb info. The crumb is
 * forwarded to CrittercismAndroid only when the CRITTERCISM_ENABLE_BREADCRUMBS setting is on,
 * while the local trackers update on every call.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using UnityEngine;

public static class CrittercismHelper
{
    /// <summary>
    /// Counts every crumb ever logged; unlike the trail, it is not capped.
    /// </summary>
    public static int CrumbCount { get; private set; }
    public static string CrumbTrail { get; private set; }

    private static readonly LinkedList<String> recentCrumbs = new LinkedList<string>();

    private const int MAX_CRUMB_COUNT = 5;

    public static void LogBreadcrumb(string bc)
    {
        UpdateCrumbTrackers(bc);

        if (Configure.GetBool("CRITTERCISM_ENABLE_BREADCRUMBS", false))
        {
            GameLog.Log(String.Format("[BREADCRUMB] {0}", bc), "INTEGRATION");
            CrittercismAndroid.LeaveBreadcrumb(bc);
        }
    }

    private static void UpdateCrumbTrackers(string bc)
    {
        CrumbCount++;

        recentCrumbs.AddLast(bc);
        // Keeps only the newest five. After crumbs a through f, the trail is
        // "-->b-->c-->d-->e-->f" and CrumbCount is 6.
        while (recentCrumbs.Count > MAX_CRUMB_COUNT)
        {
            recentCrumbs.RemoveFirst();
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder(String.Empty);
        for (LinkedListNode<String> node = recentCrumbs.First; node != null; node = node.Next)
        {
            sb.Append("-->");
            sb.Append(node.Value);
        }

        CrumbTrail = sb.ToString();

        // Runs only after both the count and the trail are updated.
        GameManager.CrashTracker.StoreCrumbInfo();
    }
}
