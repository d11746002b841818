// Stand-in for the SimpleJSON library (old JSONNode/JSONClass/JSONArray/JSONData API): a lenient parser and node tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this, null); } set { } }
		public virtual string Value { get { return string.Empty; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public virtual IEnumerable<string> Keys { get { yield break; } }

		public virtual void Add(string aKey, JSONNode aItem) { }
		public void Add(JSONNode aItem) { Add(null, aItem); }
		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual JSONNode Remove(int aIndex) { return null; }

		// Replaces this node's value by a scalar (a lazy node attaches it to its parent instead).
		protected virtual void SetData(JSONData aData) { Value = aData.Value; }

		/// <summary>
		/// Reads the text as a double and truncates toward zero, so "2.9" gives 2 and "-2.9" gives
		/// -2; SimpleJSON reads it as an int, giving 0 for both.
		/// </summary>
		public int AsInt
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0;
			}
			set { SetData(new JSONData(value)); }
		}

		/// <summary>
		/// Uses the invariant culture, so "1.5" reads the same under any locale; SimpleJSON's own
		/// read follows the current culture.
		/// </summary>
		public float AsFloat
		{
			get
			{
				float v;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public override string ToString() { return "{}"; }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		// As in SimpleJSON, a missing entry (a lazy node) equals null.
		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
			bool bNull = b == null || b is JSONLazyCreator;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}

		// Lenient: keys and scalar values may be unquoted ({iap_price: $1.99}), quotes may be ' or ",
		// missing closers are tolerated. Returns null when the text holds no object or array.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON))
			{
				return null;
			}
			int pos = 0;
			JSONNode node = ParseValue(aJSON, ref pos);
			return node is JSONClass || node is JSONArray ? node : null;
		}

		static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
		}

		static JSONNode ParseValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length) return null;
			char c = s[pos];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				pos++;
				while (true)
				{
					SkipSpace(s, ref pos);
					if (pos >= s.Length) break;
					if (s[pos] == '}') { pos++; break; }
					if (s[pos] == ',') { pos++; continue; }
					int start = pos;
					bool quoted;
					string key = ReadToken(s, ref pos, out quoted);
					SkipSpace(s, ref pos);
					if (pos < s.Length && s[pos] == ':') pos++;
					JSONNode value = ParseValue(s, ref pos);
					if (!ReferenceEquals(value, null)) obj.Add(key, value);
					if (pos == start) pos++;
				}
				return obj;
			}
			if (c == '[')
			{
				JSONArray arr = new JSONArray();
				pos++;
				while (true)
				{
					SkipSpace(s, ref pos);
					if (pos >= s.Length) break;
					if (s[pos] == ']') { pos++; break; }
					if (s[pos] == ',') { pos++; continue; }
					int start = pos;
					JSONNode value = ParseValue(s, ref pos);
					if (!ReferenceEquals(value, null)) arr.Add(value);
					if (pos == start) pos++;
				}
				return arr;
			}
			bool isQuoted;
			string token = ReadToken(s, ref pos, out isQuoted);
			if (!isQuoted && token.Length == 0) return null;
			return isQuoted ? new JSONData(token) : JSONData.FromLiteral(token);
		}

		// A quoted string, or an unquoted run up to , : ] } (trimmed).
		static string ReadToken(string s, ref int pos, out bool quoted)
		{
			StringBuilder sb = new StringBuilder();
			quoted = pos < s.Length && (s[pos] == '"' || s[pos] == '\'');
			if (quoted)
			{
				char q = s[pos++];
				while (pos < s.Length && s[pos] != q)
				{
					char c = s[pos++];
					if (c == '\\' && pos < s.Length)
					{
						c = s[pos++];
						switch (c)
						{
							case 'n': c = '\n'; break;
							case 'r': c = '\r'; break;
							case 't': c = '\t'; break;
							case 'b': c = '\b'; break;
							case 'f': c = '\f'; break;
							case 'u':
								if (pos + 4 <= s.Length)
								{
									c = (char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber);
									pos += 4;
								}
								break;
						}
					}
					sb.Append(c);
				}
				pos++;
				return sb.ToString();
			}
			while (pos < s.Length && ",:]}{[".IndexOf(s[pos]) < 0)
			{
				sb.Append(s[pos++]);
			}
			return sb.ToString().Trim();
		}
	}

	public class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public class JSONData : JSONNode
	{
		string m_Data;
		bool m_Literal;	// written unquoted (number, true, false, null)

		public JSONData(string aData) { m_Data = aData ?? string.Empty; }
		public JSONData(int aData) { m_Data = aData.ToString(CultureInfo.InvariantCulture); m_Literal = true; }

		internal static JSONData FromLiteral(string token)
		{
			double d;
			JSONData data = new JSONData(token);
			// A token is written bare when it is true, false or null, or a finite number starting
			// with a digit or '-' and ending with a digit: "-3" and "1e5" qualify, while "1.",
			// ".5", "NaN" and "$1.99" stay quoted.
			data.m_Literal = token == "true" || token == "false" || token == "null"
				|| (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
				&& !double.IsInfinity(d) && !double.IsNaN(d) && (char.IsDigit(token[0]) || token[0] == '-') && char.IsDigit(token[token.Length - 1]));
			return data;
		}

		/// <summary>
		/// Assigning Value makes it a plain string again, so a number set this way is written
		/// quoted; the AsInt setter keeps it bare.
		/// </summary>
		public override string Value { get { return m_Data; } set { m_Data = value ?? string.Empty; m_Literal = false; } }

		protected override void SetData(JSONData aData)
		{
			m_Data = aData.m_Data;
			m_Literal = aData.m_Literal;
		}

		/// <summary>
		/// Bare literals are written unquoted; SimpleJSON writes every value in quotes, numbers
		/// included.
		/// </summary>
		public override string ToString() { return m_Literal ? m_Data : Quote(m_Data); }
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : new JSONLazyCreator(this, null); }
			set
			{
				if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value;
				else Add(value);
			}
		}

		public override int Count { get { return m_List.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return m_List.ToArray(); } }

		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_List.Count) return null;
			JSONNode node = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return node;
		}

		public override string ToString()
		{
			List<string> items = new List<string>();
			foreach (JSONNode n in m_List) items.Add(n.ToString());
			return "[" + string.Join(",", items) + "]";
		}
	}

	public class JSONClass : JSONNode
	{
		/// <summary>
		/// A list rather than SimpleJSON's Dictionary: entries keep insertion order, a replaced key
		/// keeps its place, and lookups scan from the start.
		/// </summary>
		List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string aKey)
		{
			for (int i = 0; i < m_Dict.Count; i++)
			{
				if (m_Dict[i].Key == aKey) return i;
			}
			return -1;
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				int i = IndexOf(aKey);
				return i >= 0 ? m_Dict[i].Value : new JSONLazyCreator(this, aKey);
			}
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_Dict.Count ? m_Dict[aIndex].Value : new JSONLazyCreator(this, null); }
			set
			{
				if (aIndex >= 0 && aIndex < m_Dict.Count) m_Dict[aIndex] = new KeyValuePair<string, JSONNode>(m_Dict[aIndex].Key, value);
				else Add(value);
			}
		}

		public override int Count { get { return m_Dict.Count; } }

		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				List<JSONNode> values = new List<JSONNode>();
				foreach (KeyValuePair<string, JSONNode> kv in m_Dict) values.Add(kv.Value);
				return values;
			}
		}

		public override IEnumerable<string> Keys
		{
			get
			{
				List<string> keys = new List<string>();
				foreach (KeyValuePair<string, JSONNode> kv in m_Dict) keys.Add(kv.Key);
				return keys;
			}
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			if (aKey == null) aKey = Guid.NewGuid().ToString();
			int i = IndexOf(aKey);
			if (i >= 0) m_Dict[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
			else m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
		}

		public override JSONNode Remove(string aKey)
		{
			int i = IndexOf(aKey);
			return i >= 0 ? Remove(i) : null;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count) return null;
			JSONNode node = m_Dict[aIndex].Value;
			m_Dict.RemoveAt(aIndex);
			return node;
		}

		public override string ToString()
		{
			List<string> items = new List<string>();
			foreach (KeyValuePair<string, JSONNode> kv in m_Dict)
			{
				items.Add(Quote(kv.Key) + ":" + (ReferenceEquals(kv.Value, null) ? "null" : kv.Value.ToString()));
			}
			return "{" + string.Join(",", items) + "}";
		}
	}

	// A missing entry: reads as empty; writing through it creates it (and its missing parents).
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode m_Node;
		string m_Key;
		JSONNode m_Created;

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		void Attach(JSONNode aVal)
		{
			if (!ReferenceEquals(m_Node, null))
			{
				m_Node.Add(m_Key, aVal);
				m_Node = null;
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { Add(aKey, value); }
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
			set { Add(null, value); }
		}

		// The first write creates the container in the parent; later writes through this node go into it.
		public override void Add(string aKey, JSONNode aItem)
		{
			if (ReferenceEquals(m_Created, null))
			{
				m_Created = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
				Attach(m_Created);
			}
			m_Created.Add(aKey, aItem);
		}

		/// <summary>
		/// Only writes attach here; reading AsInt or AsFloat of a missing entry leaves the parent
		/// unchanged, where SimpleJSON's lazy node stores a zero.
		/// </summary>
		protected override void SetData(JSONData aData) { Attach(aData); }

		public override string Value { get { return string.Empty; } set { Attach(new JSONData(value)); } }

		public override JSONClass AsObject
		{
			get
			{
				JSONClass obj = new JSONClass();
				Attach(obj);
				return obj;
			}
		}

		public override string ToString() { return "\"\""; }
	}
}
