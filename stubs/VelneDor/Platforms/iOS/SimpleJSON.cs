// Stand-in for the SimpleJSON-style reader the VelneDor ad SDK carries: enough to read a flat JSON object of
// plain values (LineItemClient.GetServerExtras): strings (with \" and \\ escapes), numbers, true/false/null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace VelneDor.Platforms.iOS
{
    public class JSONNode
    {
        public readonly string Value;

        public JSONNode(string value)
        {
            Value = value;
        }

        public static implicit operator string(JSONNode node)
        {
            return node?.Value;
        }

        /// <summary>
        /// Null for empty text; FormatException for text that is not a flat JSON object.
        /// </summary>
        public static JSONNode Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            var obj = new JSONObject();
            int pos = 0;
            Expect(json, ref pos, '{');
            if (Peek(json, ref pos) == '}') return obj;
            while (true)
            {
                if (Peek(json, ref pos) != '"') throw new FormatException("JSON: key expected at " + pos);
                string key = ReadString(json, ref pos);
                Expect(json, ref pos, ':');
                string value;
                if (Peek(json, ref pos) == '"')
                {
                    value = ReadString(json, ref pos);
                }
                else
                {
                    int start = pos;
                    while (pos < json.Length && json[pos] != ',' && json[pos] != '}' && !char.IsWhiteSpace(json[pos])) pos++;
                    if (pos == start) throw new FormatException("JSON: value expected at " + start);
                    value = json.Substring(start, pos - start);
                }
                obj.Add(key, new JSONNode(value));
                if (Peek(json, ref pos) != ',') break;
                pos++;
            }
            Expect(json, ref pos, '}');
            if (Peek(json, ref pos) != '\0') throw new FormatException("JSON: unexpected text at " + pos);
            return obj;
        }

        private static char Peek(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
            return pos < s.Length ? s[pos] : '\0';
        }

        private static void Expect(string s, ref int pos, char c)
        {
            if (Peek(s, ref pos) != c) throw new FormatException("JSON: '" + c + "' expected at " + pos);
            pos++;
        }

        private static string ReadString(string s, ref int pos)
        {
            var sb = new StringBuilder();
            for (pos++; pos < s.Length && s[pos] != '"'; pos++)
            {
                if (s[pos] == '\\') pos++;
                if (pos < s.Length) sb.Append(s[pos]);
            }
            if (pos >= s.Length) throw new FormatException("JSON: unterminated string");
            pos++;
            return sb.ToString();
        }
    }

    public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly List<KeyValuePair<string, JSONNode>> mItems = new List<KeyValuePair<string, JSONNode>>();

        public JSONObject() : base(null)
        {
        }

        /// <summary>
        /// A repeated key adds a second pair here. SimpleJSON's JSONObject replaces the earlier
        /// value instead.
        /// </summary>
        public void Add(string key, JSONNode value)
        {
            mItems.Add(new KeyValuePair<string, JSONNode>(key, value));
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
