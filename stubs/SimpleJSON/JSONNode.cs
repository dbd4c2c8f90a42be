// Stand-in for the SimpleJSON library's JSONNode: a node of a parsed JSON tree, read by key or index and converted on demand.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace SimpleJSON
{
    /// <summary>
    /// A key or index that is not there, and a JSON null, read as a node that equals null, so chains
    /// like data["a"]["b"] never throw and end in null, 0, false or an empty Value.
    /// </summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key]
        {
            get { return JSONNull.Instance; }
            set { }
        }

        public virtual string Value
        {
            get { return string.Empty; }
            set { }
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public virtual void Add(string key, JSONNode item)
        {
        }

        public void Add(JSONNode item)
        {
            Add(null, item);
        }

        public int AsInt
        {
            get { return (int)AsDouble; }
        }

        private double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }

        /// <summary>
        /// Whole numbers are read exactly (timestamps need all their digits).
        /// </summary>
        public long AsLong
        {
            get
            {
                long l;
                return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : (long)AsDouble;
            }
        }

        /// <summary>
        /// "true"/"false" as written; any other non-empty value is true.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value);
            }
        }

        /// <summary>A missing key or null reads as an empty array, so the game's loops over absent sections run zero times.</summary>
        public JSONArray AsArray
        {
            get { return this is JSONNull ? new JSONArray() : this as JSONArray; }
        }

        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>
        /// The tree for a JSON text; null for null, empty or malformed text.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrEmpty(aJSON))
            {
                return null;
            }
            object root = Utils.MiniJSON.Json.Deserialize(aJSON);
            return root != null || aJSON.Trim() == "null" ? FromObject(root) : null;
        }

        private static JSONNode FromObject(object value)
        {
            if (value == null)
            {
                return JSONNull.Instance;
            }
            if (value is string)
            {
                return new JSONData((string)value);
            }
            if (value is bool)
            {
                return new JSONData((bool)value ? "true" : "false", false);
            }
            if (value is long)
            {
                return new JSONData(((long)value).ToString(CultureInfo.InvariantCulture), false);
            }
            if (value is double)
            {
                return new JSONData(((double)value).ToString("R", CultureInfo.InvariantCulture), false);
            }
            if (value is IDictionary<string, object>)
            {
                JSONClass obj = new JSONClass();
                foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)value)
                {
                    obj.Add(pair.Key, FromObject(pair.Value));
                }
                return obj;
            }
            JSONArray array = new JSONArray();
            foreach (object item in (IList)value)
            {
                array.Add(FromObject(item));
            }
            return array;
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a is JSONNull;
            bool bNull = b == null || b is JSONNull;
            return aNull && bNull || ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal static string Quote(string s)
        {
            return Utils.MiniJSON.Json.Serialize(s);
        }
    }
}
