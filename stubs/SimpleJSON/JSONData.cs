// Stand-in for the SimpleJSON library's JSONData: a string, number or bool value, kept as its text.
namespace SimpleJSON
{
    internal class JSONData : JSONNode
    {
        private string _data;
        private bool _isString;

        public JSONData(string value) : this(value, true)
        {
        }

        internal JSONData(string value, bool isString)
        {
            _data = value;
            _isString = isString;
        }

        public override string Value
        {
            get { return _data; }
            set
            {
                _data = value;
                _isString = true;
            }
        }

        public override string ToString()
        {
            return _isString ? Quote(_data) : _data;
        }
    }
}
