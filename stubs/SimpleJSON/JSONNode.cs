// Stand-in for the SimpleJSON parser's node: an object or a plain value (an array is read past and
// left empty). A missing key gives an empty node, which reads as null (string) and false (AsBool).
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		Dictionary<string, JSONNode>	members = null;	// object
		string	strValue = null;	// string, number, true or false; null for null and missing

		public JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				return members != null && members.TryGetValue(key, out node) ? node : new JSONNode();
			}
		}

		public bool AsBool
		{
			get
			{
				bool b;
				return bool.TryParse(strValue, out b) && b;
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return node == null ? null : node.strValue;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		internal static JSONNode ParseValue(string s, ref int i)
		{
			JSONNode node = new JSONNode();
			SkipSpace(s, ref i);
			switch (s[i])
			{
			case '{':
				node.members = new Dictionary<string, JSONNode>();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == '}')
				{
					i++;
					break;
				}
				do
				{
					SkipSpace(s, ref i);
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					i++;	// ':'
					node.members[key] = ParseValue(s, ref i);
					SkipSpace(s, ref i);
				} while (s[i++] == ',');
				break;
			case '[':
				i++;
				SkipSpace(s, ref i);
				if (s[i] == ']')
				{
					i++;
					break;
				}
				do
				{
					ParseValue(s, ref i);
					SkipSpace(s, ref i);
				} while (s[i++] == ',');
				break;
			case '"':
				node.strValue = ParseString(s, ref i);
				break;
			default:
				int nStart = i;
				while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0)
					i++;
				string strToken = s.Substring(nStart, i - nStart);
				node.strValue = strToken == "null" ? null : strToken;
				break;
			}
			return node;
		}

		static string ParseString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			i++;	// opening quote
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c == '\\')
				{
					c = s[i++];
					switch (c)
					{
					case 'b': c = '\b'; break;
					case 'f': c = '\f'; break;
					case 'n': c = '\n'; break;
					case 'r': c = '\r'; break;
					case 't': c = '\t'; break;
					case 'u':
						c = (char)System.Convert.ToInt32(s.Substring(i, 4), 16);
						i += 4;
						break;
					}
				}
				sb.Append(c);
			}
			i++;	// closing quote
			return sb.ToString();
		}
	}
}
