/*
 * Typed reads of parsed JSON values: each scalar getter maps null to its default and otherwise
 * converts with the invariant culture; the list getters apply them item by item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Utils
{
    /// <summary>
    /// Reads values out of MiniJSON's parse result (strings, long or double numbers, bools, List of
    /// object); a missing value gives the default.
    /// </summary>
    public static class MiniJSONUtils
    {
        public static string GetStringVal(object value, string defaultValue = null)
        {
            return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int GetIntVal(object value, int defaultValue = 0)
        {
            // Convert.ToInt32 rounds a double to even on ties, so 2.5 gives 2, and throws on an
            // out-of-range long or a non-numeric string.
            return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloatVal(object value, float defaultValue)
        {
            return value == null ? defaultValue : Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static bool GetBoolVal(object value, bool defaultValue)
        {
            // A string must read true or false in any case; a number gives true when non-zero.
            return value == null ? defaultValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An absent list gives an empty one.
        /// </summary>
        public static List<int> GetIntListVal(object value)
        {
            List<int> result = new List<int>();
            // Anything but a List of object, null included, leaves the result empty; a null item
            // becomes 0.
            List<object> list = value as List<object>;
            if (list != null)
            {
                foreach (object item in list)
                {
                    result.Add(GetIntVal(item, 0));
                }
            }
            return result;
        }

        public static List<string> GetStringListVal(object value)
        {
            List<string> result = new List<string>();
            List<object> list = value as List<object>;
            if (list != null)
            {
                foreach (object item in list)
                {
                    // A null item stays null, so the result keeps the source's count.
                    result.Add(GetStringVal(item, null));
                }
            }
            return result;
        }
    }
}
