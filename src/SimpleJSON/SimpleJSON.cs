/*
 * Builds a JSON tree. JSONArray keeps children in a list, JSONClass keeps them in a string-keyed
 * dictionary, and JSONData holds one value as text; all three derive from JSONNode, and JSON.Parse
 * forwards to JSONNode.Parse. Each type writes itself as JSON text, compact or indented by a
 * prefix, and as a binary stream led by a tag byte: 1 array, 2 object, 3 string, 4 int, 5 double,
 * 6 bool, 7 float. Most reads of absent entries return a JSONLazyCreator bound to the parent
 * instead of null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				// Out-of-range reads, negative ones included, return a placeholder tied to this
				// array instead of throwing.
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex];
			}
			set
			{
				// Any out-of-range write appends, so arr[-1] = x and arr[Count] = x both add x at
				// the end.
				if (aIndex < 0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}

		public override JSONNode this[string aKey]
		{
			// Arrays have no keys: a string read yields a placeholder, and a string write appends.
			get { return new JSONLazyCreator(this); }
			set { m_List.Add(value); }
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			// The key is ignored.
			m_List.Add(aItem);
		}

		public override JSONNode Remove(int aIndex)
		{
			// An invalid index returns null and leaves the list unchanged.
			if (aIndex < 0 || aIndex >= m_List.Count)
				return null;
			JSONNode removed = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return removed;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			// aNode is returned even when it was not in the list.
			m_List.Remove(aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach (JSONNode node in m_List)
					yield return node;
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (JSONNode node in m_List)
				yield return node;
		}

		public override string ToString()
		{
			string result = "[ ";
			foreach (JSONNode node in m_List)
			{
				// The text is longer than the opening bracket and space only after the first
				// child, so commas fall between children. The indented form tests 3 for the same
				// reason.
				if (result.Length > 2)
					result += ", ";
				result += node.ToString();
			}
			result += " ]";
			return result;
		}

		public override string ToString(string aPrefix)
		{
			string result = "[ ";
			foreach (JSONNode node in m_List)
			{
				if (result.Length > 3)
					result += ", ";
				result += "\n" + aPrefix + "   ";
				result += node.ToString(aPrefix + "   ");
			}
			result += "\n" + aPrefix + "]";
			return result;
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)1);
			aWriter.Write(m_List.Count);
			for (int i = 0; i < m_List.Count; i++)
				m_List[i].Serialize(aWriter);
		}
	}

	public class JSONClass : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				// A missing key returns a placeholder that remembers aKey; the setter adds or
				// replaces.
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				return new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				// Index access walks the dictionary in enumeration order with ElementAt. An
				// invalid index gives null here rather than a placeholder, and an invalid write is
				// ignored.
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return null;
				return m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return;
				string key = m_Dict.ElementAt(aIndex).Key;
				m_Dict[key] = value;
			}
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			// A null or empty key is replaced by a fresh GUID string, so unnamed items do not
			// overwrite each other.
			if (!string.IsNullOrEmpty(aKey))
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			}
			else
				m_Dict.Add(Guid.NewGuid().ToString(), aItem);
		}

		public override JSONNode Remove(string aKey)
		{
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode removed = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return removed;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			KeyValuePair<string, JSONNode> item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			try
			{
				// First throws when no entry holds aNode; the catch turns that into a null result.
				KeyValuePair<string, JSONNode> item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
				return aNode;
			}
			catch
			{
				return null;
			}
		}

		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
					yield return pair.Value;
			}
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerating the object yields key/value pairs, while Childs yields values only.
			foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
				yield return pair;
		}

		public override string ToString()
		{
			string result = "{";
			foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
			{
				// The opening brace is one character, so any length above 2 means a pair was
				// already written.
				if (result.Length > 2)
					result += ", ";
				result += "\"" + Escape(pair.Key) + "\":" + pair.Value.ToString();
			}
			result += "}";
			return result;
		}

		public override string ToString(string aPrefix)
		{
			string result = "{ ";
			foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
			{
				if (result.Length > 3)
					result += ", ";
				result += "\n" + aPrefix + "   ";
				result += "\"" + Escape(pair.Key) + "\" : " + pair.Value.ToString(aPrefix + "   ");
			}
			result += "\n" + aPrefix + "}";
			return result;
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)2);
			aWriter.Write(m_Dict.Count);
			foreach (string key in m_Dict.Keys)
			{
				// Each key is written as a string before its value.
				aWriter.Write(key);
				m_Dict[key].Serialize(aWriter);
			}
		}
	}

	public class JSONData : JSONNode
	{
		private string m_Data;

		public JSONData(string aData)
		{
			m_Data = aData;
		}

		public JSONData(float aData)
		{
			// The numeric and bool constructors store their value as text through JSONNode's As
			// setters.
			AsFloat = aData;
		}

		public JSONData(double aData)
		{
			AsDouble = aData;
		}

		public JSONData(bool aData)
		{
			AsBool = aData;
		}

		public JSONData(int aData)
		{
			AsInt = aData;
		}

		public override string Value
		{
			get { return m_Data; }
			set { m_Data = value; }
		}

		public override string ToString()
		{
			return "\"" + Escape(m_Data) + "\"";
		}

		public override string ToString(string aPrefix)
		{
			return "\"" + Escape(m_Data) + "\"";
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			// Tries int, float, double and bool in that order and picks the first type whose As
			// setter turns this value's reading back into the same text. Text that matches none of
			// them is written as a tagged string.
			JSONData probe = new JSONData("");

			probe.AsInt = AsInt;
			if (probe.m_Data == m_Data)
			{
				aWriter.Write((byte)4);
				aWriter.Write(AsInt);
				return;
			}
			probe.AsFloat = AsFloat;
			if (probe.m_Data == m_Data)
			{
				aWriter.Write((byte)7);
				aWriter.Write(AsFloat);
				return;
			}
			probe.AsDouble = AsDouble;
			if (probe.m_Data == m_Data)
			{
				aWriter.Write((byte)5);
				aWriter.Write(AsDouble);
				return;
			}
			probe.AsBool = AsBool;
			if (probe.m_Data == m_Data)
			{
				aWriter.Write((byte)6);
				aWriter.Write(AsBool);
				return;
			}
			aWriter.Write((byte)3);
			aWriter.Write(m_Data);
		}
	}

	/// <summary>
	/// Static entry point that forwards to JSONNode.Parse.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
