using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// Base of every node. A plain value holds no children, so the members for children do nothing
	/// here; JSONArray and JSONClass override them.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}

		public override string ToString()
		{
			return "";
		}

		public virtual string ToString(string aPrefix)
		{
			return ToString();
		}

		public virtual void Serialize(BinaryWriter aWriter)
		{
		}

		#region typed values

		// Numbers are read and written in the invariant culture, as JSON text writes them.

		public int AsInt
		{
			get
			{
				int v = 0;
				int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
				return v;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public float AsFloat
		{
			get
			{
				float v = 0f;
				float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
				return v;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public double AsDouble
		{
			get
			{
				double v = 0.0;
				double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
				return v;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// Text other than true or false (in any case) reads as false; writes give JSON's "true" and
		/// "false".
		/// </summary>
		public bool AsBool
		{
			get
			{
				bool v = false;
				bool.TryParse(Value, out v);
				return v;
			}
			set { Value = value ? "true" : "false"; }
		}

		#endregion

		#region operators

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		/// <summary>
		/// An absent key or index (a JSONLazyCreator) gives null, as a missing node does.
		/// </summary>
		public static implicit operator string(JSONNode d)
		{
			return (d == null) ? null : d.Value;
		}

		/// <summary>
		/// Nodes compare by reference, except that a JSONLazyCreator equals null.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONLazyCreator)
				return true;
			return System.Object.ReferenceEquals(a, b);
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

		#endregion

		protected static string Escape(string aText)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': result.Append("\\\\"); break;
					case '\"': result.Append("\\\""); break;
					case '\n': result.Append("\\n"); break;
					case '\r': result.Append("\\r"); break;
					case '\t': result.Append("\\t"); break;
					case '\b': result.Append("\\b"); break;
					case '\f': result.Append("\\f"); break;
					default:
						if (c < ' ')
							result.Append("\\u" + ((int)c).ToString("x4"));
						else
							result.Append(c);
						break;
				}
			}
			return result.ToString();
		}

		#region parser

		/// <summary>
		/// Reads one JSON value (object, array, string, number, true, false or null) filling the
		/// whole text. Numbers and the literals true, false and null become JSONData holding their
		/// text, so a value reads the same whether it was quoted or not. Malformed text throws.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			int pos = 0;
			JSONNode result = ParseValue(aJSON, ref pos);
			SkipWhitespace(aJSON, ref pos);
			if (pos < aJSON.Length)
				throw ParseError(aJSON, pos, "unexpected text after the value");
			return result;
		}

		private static JSONNode ParseValue(string aJSON, ref int pos)
		{
			SkipWhitespace(aJSON, ref pos);
			if (pos >= aJSON.Length)
				throw ParseError(aJSON, pos, "a value expected");

			char c = aJSON[pos];
			if (c == '{')
				return ParseObject(aJSON, ref pos);
			if (c == '[')
				return ParseArray(aJSON, ref pos);
			if (c == '"')
				return new JSONData(ParseString(aJSON, ref pos));
			if (c == '-' || (c >= '0' && c <= '9'))
				return new JSONData(ParseNumber(aJSON, ref pos));
			if (ParseLiteral(aJSON, ref pos, "true"))
				return new JSONData("true");
			if (ParseLiteral(aJSON, ref pos, "false"))
				return new JSONData("false");
			if (ParseLiteral(aJSON, ref pos, "null"))
				return new JSONData("null");
			throw ParseError(aJSON, pos, "unexpected character '" + c + "'");
		}

		private static JSONClass ParseObject(string aJSON, ref int pos)
		{
			JSONClass result = new JSONClass();
			// skip '{'
			pos++;
			SkipWhitespace(aJSON, ref pos);
			if (pos < aJSON.Length && aJSON[pos] == '}')
			{
				pos++;
				return result;
			}
			while (true)
			{
				SkipWhitespace(aJSON, ref pos);
				if (pos >= aJSON.Length || aJSON[pos] != '"')
					throw ParseError(aJSON, pos, "a key in quotes expected");
				string key = ParseString(aJSON, ref pos);
				SkipWhitespace(aJSON, ref pos);
				Expect(aJSON, ref pos, ':');
				result[key] = ParseValue(aJSON, ref pos);
				SkipWhitespace(aJSON, ref pos);
				if (pos < aJSON.Length && aJSON[pos] == ',')
				{
					pos++;
					continue;
				}
				Expect(aJSON, ref pos, '}');
				return result;
			}
		}

		private static JSONArray ParseArray(string aJSON, ref int pos)
		{
			JSONArray result = new JSONArray();
			// skip '['
			pos++;
			SkipWhitespace(aJSON, ref pos);
			if (pos < aJSON.Length && aJSON[pos] == ']')
			{
				pos++;
				return result;
			}
			while (true)
			{
				result.Add("", ParseValue(aJSON, ref pos));
				SkipWhitespace(aJSON, ref pos);
				if (pos < aJSON.Length && aJSON[pos] == ',')
				{
					pos++;
					continue;
				}
				Expect(aJSON, ref pos, ']');
				return result;
			}
		}

		private static string ParseString(string aJSON, ref int pos)
		{
			StringBuilder result = new StringBuilder();
			// skip the opening quote
			pos++;
			while (true)
			{
				if (pos >= aJSON.Length)
					throw ParseError(aJSON, pos, "unterminated string");
				char c = aJSON[pos++];
				if (c == '"')
					return result.ToString();
				if (c != '\\')
				{
					result.Append(c);
					continue;
				}
				if (pos >= aJSON.Length)
					throw ParseError(aJSON, pos, "unterminated string");
				char e = aJSON[pos++];
				switch (e)
				{
					case '"': result.Append('"'); break;
					case '\\': result.Append('\\'); break;
					case '/': result.Append('/'); break;
					case 'b': result.Append('\b'); break;
					case 'f': result.Append('\f'); break;
					case 'n': result.Append('\n'); break;
					case 'r': result.Append('\r'); break;
					case 't': result.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > aJSON.Length
							|| !int.TryParse(aJSON.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
							throw ParseError(aJSON, pos, "four hex digits expected after \\u");
						result.Append((char)code);
						pos += 4;
						break;
					default:
						throw ParseError(aJSON, pos - 1, "unknown escape '\\" + e + "'");
				}
			}
		}

		/// <summary>
		/// -?digits, then an optional fraction and exponent; the text is kept as written.
		/// </summary>
		private static string ParseNumber(string aJSON, ref int pos)
		{
			int start = pos;
			if (aJSON[pos] == '-')
				pos++;
			if (SkipDigits(aJSON, ref pos) == 0)
				throw ParseError(aJSON, pos, "a digit expected");
			if (pos < aJSON.Length && aJSON[pos] == '.')
			{
				pos++;
				if (SkipDigits(aJSON, ref pos) == 0)
					throw ParseError(aJSON, pos, "a digit expected after '.'");
			}
			if (pos < aJSON.Length && (aJSON[pos] == 'e' || aJSON[pos] == 'E'))
			{
				pos++;
				if (pos < aJSON.Length && (aJSON[pos] == '+' || aJSON[pos] == '-'))
					pos++;
				if (SkipDigits(aJSON, ref pos) == 0)
					throw ParseError(aJSON, pos, "a digit expected in the exponent");
			}
			return aJSON.Substring(start, pos - start);
		}

		private static int SkipDigits(string aJSON, ref int pos)
		{
			int start = pos;
			while (pos < aJSON.Length && aJSON[pos] >= '0' && aJSON[pos] <= '9')
				pos++;
			return pos - start;
		}

		private static bool ParseLiteral(string aJSON, ref int pos, string aLiteral)
		{
			if (string.CompareOrdinal(aJSON, pos, aLiteral, 0, aLiteral.Length) != 0)
				return false;
			pos += aLiteral.Length;
			return true;
		}

		private static void SkipWhitespace(string aJSON, ref int pos)
		{
			while (pos < aJSON.Length && (aJSON[pos] == ' ' || aJSON[pos] == '\t' || aJSON[pos] == '\n' || aJSON[pos] == '\r'))
				pos++;
		}

		private static void Expect(string aJSON, ref int pos, char aChar)
		{
			if (pos >= aJSON.Length || aJSON[pos] != aChar)
				throw ParseError(aJSON, pos, "'" + aChar + "' expected");
			pos++;
		}

		private static Exception ParseError(string aJSON, int pos, string aMessage)
		{
			return new Exception("JSON Parse: " + aMessage + " at " + pos);
		}

		#endregion
	}

	/// <summary>
	/// What an absent key or index gives: it equals null and reads as empty. A write through it
	/// (a value, a key or an index) creates the node in its parent, which may itself be a
	/// JSONLazyCreator.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node = null;
		private string m_Key = null;

		/// <summary>
		/// For an absent index: a write is appended to aNode.
		/// </summary>
		public JSONLazyCreator(JSONNode aNode)
		{
			m_Node = aNode;
			m_Key = null;
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		private void Set(JSONNode aVal)
		{
			m_Node.Add(m_Key, aVal);
			// Once written the placeholder is spent; later writes must go through the new node.
			m_Node = null;
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set { Add(null, value); }
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { Add(aKey, value); }
		}

		/// <summary>
		/// The first child makes this node: an array when it comes without a key, an object when
		/// it comes with one.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			JSONNode created;
			if (aKey == null)
				created = new JSONArray();
			else
				created = new JSONClass();
			created.Add(aKey, aItem);
			Set(created);
		}

		public override string Value
		{
			get { return ""; }
			set { Set(new JSONData(value)); }
		}

		public override string ToString()
		{
			return "";
		}

		public override string ToString(string aPrefix)
		{
			return "";
		}
	}
}
