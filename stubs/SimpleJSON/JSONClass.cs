// Stand-in for the SimpleJSON library's JSONClass: a JSON object, its members by name in the order they were added.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();

        /// <summary>
        /// A missing name reads as null; setting one adds it.
        /// </summary>
        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return _dict.TryGetValue(key, out node) ? node : JSONNull.Instance;
            }
            set { _dict[key] = value; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return _dict.Values; }
        }

        /// <summary>
        /// A member without a name gets a unique one.
        /// </summary>
        public override void Add(string key, JSONNode item)
        {
            _dict[string.IsNullOrEmpty(key) ? System.Guid.NewGuid().ToString() : key] = item;
        }

        public Dictionary<string, JSONNode> GetDictionary()
        {
            return _dict;
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return _dict.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder("{");
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> pair in _dict)
            {
                s.Append(first ? string.Empty : ",").Append(Quote(pair.Key)).Append(':').Append(pair.Value.ToString());
                first = false;
            }
            return s.Append('}').ToString();
        }
    }
}
