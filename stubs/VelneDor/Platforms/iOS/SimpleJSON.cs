// Stand-in for the SimpleJSON-style reader the VelneDor ad SDK carries: enough to read a JSON object of plain
// values (LineItemClient.GetServerExtras). Strings, numbers, true/false/null and nested objects; no arrays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace VelneDor.Platforms.iOS
{
    public class JSONNode
    {
        private readonly string mValue;

        protected JSONNode()
        {
        }

        public JSONNode(string value)
        {
            mValue = value;
        }

        /// <summary>
        /// The value as text: a string's content, a number or literal as written, an object as JSON.
        /// </summary>
        public virtual string Value => mValue;

        public override string ToString()
        {
            return Value;
        }

        public static implicit operator string(JSONNode node)
        {
            return node?.Value;
        }

        /// <summary>
        /// Null for empty text; FormatException for text that is not JSON this reader knows.
        /// </summary>
        public static JSONNode Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            int pos = 0;
            JSONNode node = ParseValue(json, ref pos);
            SkipSpace(json, ref pos);
            if (pos != json.Length) throw new FormatException("JSON: unexpected text at " + pos);
            return node;
        }

        private static JSONNode ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length) throw new FormatException("JSON: unexpected end");
            char c = s[pos];
            if (c == '{') return ParseObject(s, ref pos);
            if (c == '"') return new JSONNode(ParseString(s, ref pos));
            int start = pos;
            while (pos < s.Length && s[pos] != ',' && s[pos] != '}' && !char.IsWhiteSpace(s[pos])) pos++;
            if (pos == start) throw new FormatException("JSON: value expected at " + start);
            return new JSONNode(s.Substring(start, pos - start));
        }

        private static JSONObject ParseObject(string s, ref int pos)
        {
            var obj = new JSONObject();
            pos++;
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == '}')
            {
                pos++;
                return obj;
            }
            while (true)
            {
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != '"') throw new FormatException("JSON: key expected at " + pos);
                string key = ParseString(s, ref pos);
                SkipSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != ':') throw new FormatException("JSON: ':' expected at " + pos);
                pos++;
                obj.Add(key, ParseValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (pos >= s.Length) throw new FormatException("JSON: unexpected end");
                if (s[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (s[pos] != '}') throw new FormatException("JSON: ',' or '}' expected at " + pos);
                pos++;
                return obj;
            }
        }

        private static string ParseString(string s, ref int pos)
        {
            var sb = new StringBuilder();
            pos++;
            while (pos < s.Length && s[pos] != '"')
            {
                char c = s[pos++];
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= s.Length) break;
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length) throw new FormatException("JSON: bad \\u escape");
                        sb.Append((char)Convert.ToInt32(s.Substring(pos, 4), 16));
                        pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
            if (pos >= s.Length) throw new FormatException("JSON: unterminated string");
            pos++;
            return sb.ToString();
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }
    }

    public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly List<KeyValuePair<string, JSONNode>> mItems = new List<KeyValuePair<string, JSONNode>>();

        public int Count => mItems.Count;

        /// <summary>
        /// The last value under KEY, or null.
        /// </summary>
        public JSONNode this[string key]
        {
            get
            {
                for (int i = mItems.Count - 1; i >= 0; i--)
                {
                    if (mItems[i].Key == key) return mItems[i].Value;
                }
                return null;
            }
        }

        public void Add(string key, JSONNode value)
        {
            mItems.Add(new KeyValuePair<string, JSONNode>(key, value));
        }

        public override string Value
        {
            get
            {
                var sb = new StringBuilder("{");
                for (int i = 0; i < mItems.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    sb.Append('"').Append(Escape(mItems[i].Key)).Append("\":");
                    JSONNode v = mItems[i].Value;
                    sb.Append(v is JSONObject ? v.Value : "\"" + Escape(v.Value) + "\"");
                }
                return sb.Append('}').ToString();
            }
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
