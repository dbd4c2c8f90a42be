// Stand-in for the SimpleJSON library's JSONArray: an ordered list of nodes.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Keeps its nodes in one list that the indexer, Add, Childs and enumeration all share, so
    /// order is insertion order; ToString joins them with commas inside brackets.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private List<JSONNode> _list = new List<JSONNode>();

        /// <summary>
        /// An index out of range reads as null; setting one out of range appends.
        /// </summary>
        public JSONNode this[int index]
        {
            get { return index >= 0 && index < _list.Count ? _list[index] : JSONNull.Instance; }
            set
            {
                if (index >= 0 && index < _list.Count)
                {
                    _list[index] = value;
                }
                else
                {
                    _list.Add(value);
                }
            }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return _list; }
        }

        public override void Add(string key, JSONNode item)
        {
            _list.Add(item);
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder("[");
            for (int i = 0; i < _list.Count; i++)
            {
                s.Append(i > 0 ? "," : string.Empty).Append(_list[i].ToString());
            }
            return s.Append(']').ToString();
        }
    }
}
