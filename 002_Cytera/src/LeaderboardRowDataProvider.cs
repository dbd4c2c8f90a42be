/*
 * Supplies leaderboard entries to a scroller from a private list that SetData replaces wholesale
 * and then announces with FireDataChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cytera.Mix.SDK;

public class LeaderboardRowDataProvider : ScrollerDataProvider
{
    private readonly List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
    
    public void SetData(List<LeaderboardEntry> data)
    {
        entries.Clear();
        entries.AddRange(data);
        FireDataChanged();
    }

    public override int Count
    {
        get { return entries.Count; }
    }

    /// <summary>
    /// Emptied on every enable, so Count is 0 until the next SetData.
    /// </summary>
    public void OnEnable()
    {
        entries.Clear();
    }

    public override object GetItem(int index, Type t)
    {
        // A wrong type or an index outside 0 to Count-1 gives null instead of throwing.
        if (t != typeof(LeaderboardEntry) || index < 0 || index >= entries.Count)
            return null;
        return entries[index];
    }

    public override int IndexOf(object obj)
    {
        var data = obj as LeaderboardEntry;
        return data == null ? -1 : entries.IndexOf(data);
    }
}
