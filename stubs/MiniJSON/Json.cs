// Stand-in for the MiniJSON library: JSON text to and from Dictionary<string,object>, List<object>, long, double, string, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Utils.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, whole numbers long,
        /// other numbers double. Null or malformed text gives null.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                Parser parser = new Parser(json);
                object value = parser.ParseValue();
                parser.SkipWhitespace();
                return parser.AtEnd ? value : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Dictionaries become objects (keys by ToString), other enumerables arrays; numbers and
        /// bools are written plainly, anything else as the string of its ToString.
        /// </summary>
        public static string Serialize(object obj)
        {
            StringBuilder builder = new StringBuilder();
            SerializeValue(obj, builder);
            return builder.ToString();
        }

        private static void SerializeValue(object value, StringBuilder builder)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string || value is char)
            {
                SerializeString(value.ToString(), builder);
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary)
            {
                IDictionary dict = (IDictionary)value;
                builder.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    SerializeString(entry.Key.ToString(), builder);
                    builder.Append(':');
                    SerializeValue(entry.Value, builder);
                    first = false;
                }
                builder.Append('}');
            }
            else if (value is IEnumerable)
            {
                builder.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first)
                    {
                        builder.Append(',');
                    }
                    SerializeValue(item, builder);
                    first = false;
                }
                builder.Append(']');
            }
            else if (value is float)
            {
                builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is double)
            {
                builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is int || value is long || value is short || value is byte || value is sbyte
                || value is uint || value is ulong || value is ushort || value is decimal)
            {
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                SerializeString(value.ToString(), builder);
            }
        }

        private static void SerializeString(string s, StringBuilder builder)
        {
            builder.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }

        private sealed class Parser
        {
            private readonly string _json;
            private int _pos;

            public Parser(string json)
            {
                _json = json;
            }

            public bool AtEnd
            {
                get { return _pos >= _json.Length; }
            }

            public void SkipWhitespace()
            {
                while (_pos < _json.Length && char.IsWhiteSpace(_json[_pos]))
                {
                    _pos++;
                }
            }

            private char Next()
            {
                if (_pos >= _json.Length)
                {
                    throw new FormatException("JSON ends early");
                }
                return _json[_pos++];
            }

            private void Expect(char c)
            {
                SkipWhitespace();
                if (Next() != c)
                {
                    throw new FormatException("JSON: '" + c + "' expected at " + (_pos - 1));
                }
            }

            public object ParseValue()
            {
                SkipWhitespace();
                if (AtEnd)
                {
                    throw new FormatException("JSON ends early");
                }
                char c = _json[_pos];
                if (c == '{')
                {
                    return ParseObject();
                }
                if (c == '[')
                {
                    return ParseArray();
                }
                if (c == '"')
                {
                    return ParseString();
                }
                if (c == '-' || char.IsDigit(c))
                {
                    return ParseNumber();
                }
                if (Literal("true"))
                {
                    return true;
                }
                if (Literal("false"))
                {
                    return false;
                }
                if (Literal("null"))
                {
                    return null;
                }
                throw new FormatException("JSON: unexpected '" + c + "' at " + _pos);
            }

            private bool Literal(string word)
            {
                if (string.CompareOrdinal(_json, _pos, word, 0, word.Length) != 0)
                {
                    return false;
                }
                _pos += word.Length;
                return true;
            }

            private Dictionary<string, object> ParseObject()
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                Expect('{');
                SkipWhitespace();
                if (!AtEnd && _json[_pos] == '}')
                {
                    _pos++;
                    return dict;
                }
                while (true)
                {
                    SkipWhitespace();
                    if (AtEnd || _json[_pos] != '"')
                    {
                        throw new FormatException("JSON: name expected at " + _pos);
                    }
                    string key = ParseString();
                    Expect(':');
                    dict[key] = ParseValue();
                    SkipWhitespace();
                    char c = Next();
                    if (c == '}')
                    {
                        return dict;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("JSON: ',' or '}' expected at " + (_pos - 1));
                    }
                }
            }

            private List<object> ParseArray()
            {
                List<object> list = new List<object>();
                Expect('[');
                SkipWhitespace();
                if (!AtEnd && _json[_pos] == ']')
                {
                    _pos++;
                    return list;
                }
                while (true)
                {
                    list.Add(ParseValue());
                    SkipWhitespace();
                    char c = Next();
                    if (c == ']')
                    {
                        return list;
                    }
                    if (c != ',')
                    {
                        throw new FormatException("JSON: ',' or ']' expected at " + (_pos - 1));
                    }
                }
            }

            private string ParseString()
            {
                StringBuilder s = new StringBuilder();
                _pos++;
                while (true)
                {
                    char c = Next();
                    if (c == '"')
                    {
                        return s.ToString();
                    }
                    if (c != '\\')
                    {
                        s.Append(c);
                        continue;
                    }
                    c = Next();
                    switch (c)
                    {
                        case 'b': s.Append('\b'); break;
                        case 'f': s.Append('\f'); break;
                        case 'n': s.Append('\n'); break;
                        case 'r': s.Append('\r'); break;
                        case 't': s.Append('\t'); break;
                        case 'u':
                            if (_pos + 4 > _json.Length)
                            {
                                throw new FormatException("JSON ends early");
                            }
                            s.Append((char)int.Parse(_json.Substring(_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            _pos += 4;
                            break;
                        default: s.Append(c); break;
                    }
                }
            }

            private object ParseNumber()
            {
                int start = _pos;
                while (_pos < _json.Length && "+-0123456789.eE".IndexOf(_json[_pos]) >= 0)
                {
                    _pos++;
                }
                string token = _json.Substring(start, _pos - start);
                long l;
                if (token.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                {
                    return l;
                }
                double d;
                if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
                throw new FormatException("JSON: bad number '" + token + "' at " + start);
            }
        }
    }
}
