using System;
using System.Collections.Generic;

/// <summary>
/// Reads option maps such as the ones SetupLevel passes to Level.UpdateScripts.
/// </summary>
public static class ParamUtils
{
    /// <summary>
    /// A missing key is false. The value may be a bool or its text, since SetupLevel stores "true".
    /// </summary>
    public static bool GetBool(Dictionary<string, object> options, string key)
    {
        object value;
        return options.TryGetValue(key, out value) && Convert.ToBoolean(value);
    }
}
