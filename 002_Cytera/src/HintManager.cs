using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the tips shown on loading and defeat screens. The tips of a tag are the texts
/// HINT_&lt;TAG&gt;_1, HINT_&lt;TAG&gt;_2 ...; one is picked at random. A tag without such texts is
/// looked up as a text key itself.
/// </summary>
public class HintManager
{
    private readonly Dictionary<string, string> _lastHints = new Dictionary<string, string>();

    /// <summary>
    /// With avoidRepeat, the tip given last time for the tag is not given again.
    /// </summary>
    public string GetHint(string hintTag, bool expandToken = true, bool avoidRepeat = false)
    {
        List<string> keys = new List<string>();
        string prefix = "HINT_" + hintTag.ToUpperInvariant() + "_";
        for (int i = 1; GameManager.TextManager.HasKey(prefix + i); i++)
        {
            keys.Add(prefix + i);
        }
        if (keys.Count == 0)
        {
            return GameManager.TextManager.GetText(hintTag, expandToken);
        }

        string last;
        if (avoidRepeat && keys.Count > 1 && _lastHints.TryGetValue(hintTag, out last))
        {
            keys.Remove(last);
        }
        string key = keys[Random.Range(0, keys.Count)];
        _lastHints[hintTag] = key;
        return GameManager.TextManager.GetText(key, expandToken);
    }
}
