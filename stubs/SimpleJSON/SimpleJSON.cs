// Stand-in for the SimpleJSON library (a small working replacement written from its callers):
// parsing, reading with string and int indexers (a missing key reads as null and can be assigned
// through), and writing valid JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		/// <summary>
		/// A key or index read on a node with no override of its own, such as a string or number,
		/// gives a null-like node that can be assigned through, where the library's base indexers
		/// return null.
		/// </summary>
		public virtual JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { } }
		public virtual JSONNode this[int index] { get { return new JSONLazyCreator(this, null); } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return string.Empty; } set { } }
		public virtual int AsInt
		{
			get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}
		public virtual bool AsBool
		{
			get { bool b; return bool.TryParse(Value, out b) ? b : AsInt != 0; }
			set { Value = value ? "true" : "false"; }
		}
		public JSONArray AsArray { get { return this as JSONArray; } }
		public virtual void Add(string key, JSONNode item) { }
		internal abstract void Write(StringBuilder sb);
		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && (ReferenceEquals(a, null) || a is JSONLazyCreator)) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	/// <summary>A string, number, boolean or null value.</summary>
	public class JSONData : JSONNode
	{
		string value;
		bool raw;
		public JSONData(string value) { this.value = value; }
		internal JSONData(string value, bool raw) { this.value = value; this.raw = raw; }
		public override string Value { get { return value; } set { this.value = value; raw = false; } }
		public override int AsInt { get { return base.AsInt; } set { this.value = value.ToString(CultureInfo.InvariantCulture); raw = true; } }
		public override bool AsBool { get { return base.AsBool; } set { this.value = value ? "true" : "false"; raw = true; } }
		internal override void Write(StringBuilder sb)
		{
			if (value == null) sb.Append("null");
			else if (raw) sb.Append(value);
			else Quote(sb, value);
		}
	}

	public class JSONClass : JSONNode, IEnumerable
	{
		readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string key]
		{
			get { int i = IndexOf(key); return i >= 0 ? items[i].Value : new JSONLazyCreator(this, key); }
			set { int i = IndexOf(key); if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(key, value); else items.Add(new KeyValuePair<string, JSONNode>(key, value)); }
		}
		public override JSONNode this[int index]
		{
			// Out of range, a read gives a null-like node and a write throws, where the library's
			// JSONClass returns null and ignores the write.
			get { return index >= 0 && index < items.Count ? items[index].Value : new JSONLazyCreator(this, null); }
			set { items[index] = new KeyValuePair<string, JSONNode>(items[index].Key, value); }
		}
		public override int Count { get { return items.Count; } }
		public override void Add(string key, JSONNode item) { this[key] = item; }
		int IndexOf(string key) { return items.FindIndex(p => p.Key == key); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				Quote(sb, items[i].Key);
				sb.Append(':');
				items[i].Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	/// <summary>
	/// JSONArray has no string indexer here, so a value set on an array by key is dropped, where
	/// the library's JSONArray appends it.
	/// </summary>
	public class JSONArray : JSONNode, IEnumerable
	{
		readonly List<JSONNode> items = new List<JSONNode>();
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(this, null); }
			set { if (index >= 0 && index < items.Count) items[index] = value; else items.Add(value); }
		}
		public override int Count { get { return items.Count; } }
		public override void Add(string key, JSONNode item) { items.Add(item); }
		public void Add(JSONNode item) { items.Add(item); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	/// <summary>What a missing key reads as: null, until something is assigned through it.</summary>
	class JSONLazyCreator : JSONNode
	{
		readonly JSONNode parent;
		readonly string key;
		public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

		void Set(JSONNode node)
		{
			if (key == null) parent.Add(null, node); else parent[key] = node;
		}
		public override JSONNode this[string k] { get { return new JSONLazyCreator(this, k); } set { var c = new JSONClass(); c[k] = value; Set(c); } }
		public override JSONNode this[int index] { get { return new JSONLazyCreator(this, null); } set { var a = new JSONArray(); a.Add(value); Set(a); } }
		public override void Add(string k, JSONNode item)
		{
			if (k == null) { var a = new JSONArray(); a.Add(item); Set(a); }
			else this[k] = item;
		}
		public override string Value { get { return string.Empty; } set { Set(new JSONData(value)); } }
		public override int AsInt { get { return 0; } set { var d = new JSONData(null); d.AsInt = value; Set(d); } }
		public override bool AsBool { get { return false; } set { var d = new JSONData(null); d.AsBool = value; Set(d); } }
		internal override void Write(StringBuilder sb) { sb.Append("null"); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int i = 0;
			var node = ParseValue(text, ref i);
			SkipSpace(text, ref i);
			if (i != text.Length) throw new FormatException("JSON: unexpected text at " + i);
			return node;
		}

		static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				var obj = new JSONClass();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == '}') { i++; return obj; }
				while (true)
				{
					SkipSpace(s, ref i);
					var key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					obj[key] = ParseValue(s, ref i);
					SkipSpace(s, ref i);
					// Members may also run on without a comma, as the cache AdsButtonController
					// writes does.
					if (s[i] == ',') { i++; continue; }
					if (s[i] == '"') continue;
					Expect(s, ref i, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				var arr = new JSONArray();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == ']') { i++; return arr; }
				while (true)
				{
					arr.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return arr;
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref i));
			int start = i;
			while (i < s.Length && "+-.0123456789eEtrufalsn".IndexOf(s[i]) >= 0) i++;
			var word = s.Substring(start, i - start);
			double number;
			if (word == "null") return new JSONData(null, true);
			if (word == "true" || word == "false" || double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && word.Length > 0)
				return new JSONData(word, true);
			throw new FormatException("JSON: unexpected text at " + start);
		}

		static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: expected " + c + " at " + i);
			i++;
		}

		static string ParseString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			var sb = new StringBuilder();
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
			i++;
			return sb.ToString();
		}
	}
}
