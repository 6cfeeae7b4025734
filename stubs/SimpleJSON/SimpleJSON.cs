// Stand-in for the SimpleJSON library (classic JSONClass/JSONData API with the project's additions): a small JSON tree, parser and writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this, null); } set { } }
		public virtual string Value { get { return ""; } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<string> Keys { get { return new string[0]; } }
		public virtual bool ContainsKey(string aKey) { return false; }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public void Add(JSONNode aItem) { Add(null, aItem); }

		public virtual JSONClass AsObject { get { return this as JSONClass; } }
		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		// Typed views of Value; setting one replaces this node's value (or creates the missing key).
		public int AsInt
		{
			get { int v; if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v; return (int)AsDouble; }
			set { SetValue(value.ToString(CultureInfo.InvariantCulture)); }
		}
		public uint AsUInt { get { uint v; uint.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; } }
		public long AsLong { get { long v; if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v; return (long)AsDouble; } }
		public ulong AsULong { get { ulong v; ulong.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; } }
		public float AsFloat
		{
			get { return (float)AsDouble; }
			set { SetValue(value.ToString("R", CultureInfo.InvariantCulture)); }
		}
		public double AsDouble
		{
			get { double v; double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
			set { SetValue(value.ToString("R", CultureInfo.InvariantCulture)); }
		}
		public bool AsBool
		{
			get
			{
				bool b; double d;
				if (bool.TryParse(Value, out b)) return b;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d != 0;
				return !string.IsNullOrEmpty(Value);
			}
			set { SetValue(value ? "true" : "false"); }
		}
		protected virtual void SetValue(string aRaw) { }

		// True for nodes that stand for "nothing": a missing key and a JSON null.
		protected virtual bool IsNothing { get { return false; } }

		public override string ToString() { return ""; }
		internal virtual void Write(StringBuilder sb) { sb.Append(ToString()); }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return (d == null) ? null : d.Value; }
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return ReferenceEquals(a, null) || a.IsNothing;
			if (b is string && !ReferenceEquals(a, null)) return a.Value == (string)b;
			return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.IsNothing && b is JSONNode && ((JSONNode)b).IsNothing);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static JSONNode Parse(string aJSON) { return JSONParser.Parse(aJSON); }

		/// <summary>
		/// This stub writes and reads plain JSON text; the library's SaveToFile and LoadFromFile
		/// use its own binary node format, so files from one cannot be read by the other.
		/// </summary>
		public void SaveToFile(string aFileName)
		{
			string dir = Path.GetDirectoryName(aFileName);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(aFileName, ToString(), new UTF8Encoding(false));
		}
		public static JSONNode LoadFromFile(string aFileName) { return Parse(File.ReadAllText(aFileName, Encoding.UTF8)); }

		// Compressed files are the UTF-8 JSON text in a GZip stream.
		public void SaveToCompressedFile(string aFileName)
		{
			// The library compresses its binary node format with SharpZipLib's BZip2 when that is
			// enabled, and otherwise throws; this stub always writes GZip-compressed JSON text.
			string dir = Path.GetDirectoryName(aFileName);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			using (var fs = File.Create(aFileName))
			using (var gz = new GZipStream(fs, CompressionLevel.Optimal))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(ToString());
				gz.Write(bytes, 0, bytes.Length);
			}
		}
		public static JSONNode LoadFromCompressedFile(string aFileName)
		{
			using (var fs = File.OpenRead(aFileName))
			using (var gz = new GZipStream(fs, CompressionMode.Decompress))
			using (var sr = new StreamReader(gz, Encoding.UTF8))
				return Parse(sr.ReadToEnd());
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s ?? "")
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
			sb.Append('"');
		}
	}

	public class JSONClass : JSONNode
	{
		private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get { JSONNode n; return m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey); }
			set { m_Dict[aKey] = value; }
		}
		/// <summary>
		/// Setting by index has no effect in this stub, since only the base's empty setter applies,
		/// whereas the library replaces the value stored at that position.
		/// </summary>
		public override JSONNode this[int aIndex]
		{
			get { if (aIndex < 0 || aIndex >= m_Dict.Count) return new JSONLazyCreator(this, null); return new List<JSONNode>(m_Dict.Values)[aIndex]; }
		}
		public override int Count { get { return m_Dict.Count; } }
		public override IEnumerable<string> Keys { get { return new List<string>(m_Dict.Keys); } }
		public override bool ContainsKey(string aKey) { return m_Dict.ContainsKey(aKey); }
		// Without a key the item goes under a fresh unique key.
		public override void Add(string aKey, JSONNode aItem) { m_Dict[aKey ?? Guid.NewGuid().ToString()] = aItem; }

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (var kv in m_Dict)
			{
				if (!first) sb.Append(',');
				first = false;
				WriteString(sb, kv.Key);
				sb.Append(':');
				JSONParser.WriteNode(sb, kv.Value);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { if (aIndex < 0 || aIndex >= m_List.Count) return new JSONLazyCreator(this, null); return m_List[aIndex]; }
			set { if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value); else m_List[aIndex] = value; }
		}
		public override int Count { get { return m_List.Count; } }
		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }
		public IEnumerator GetEnumerator() { return new List<JSONNode>(m_List).GetEnumerator(); }

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0) sb.Append(',');
				JSONParser.WriteNode(sb, m_List[i]);
			}
			sb.Append(']');
		}
	}

	// A scalar. Its Value is its text; numbers, true/false and null (raw) are written unquoted.
	public class JSONData : JSONNode
	{
		private string m_Data;
		internal bool m_Raw;

		public JSONData(string aData) { m_Data = aData; }
		internal JSONData(string aData, bool aRaw) { m_Data = aData; m_Raw = aRaw; }

		public override string Value { get { return m_Raw ? (m_Data ?? "") : m_Data; } }
		protected override void SetValue(string aRaw) { m_Data = aRaw; m_Raw = true; }
		protected override bool IsNothing { get { return m_Raw && m_Data == null; } }

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
		internal override void Write(StringBuilder sb)
		{
			if (!m_Raw) WriteString(sb, m_Data);
			else sb.Append(m_Data ?? "null");
		}
	}

	// What indexing a missing key (or index) gives: Value "", == null, and writing to it adds it to its parent.
	internal class JSONLazyCreator : JSONNode
	{
		private readonly JSONNode m_Parent;
		private readonly string m_Key;

		public JSONLazyCreator(JSONNode aParent, string aKey) { m_Parent = aParent; m_Key = aKey; }

		private JSONNode m_Made;

		// Puts the node in the parent (once; later writes go to what was made).
		private T Set<T>(T aNode) where T : JSONNode
		{
			if (m_Made is T && !(aNode is JSONData)) return (T)m_Made;
			if (m_Key == null) m_Parent.Add(aNode); else m_Parent[m_Key] = aNode;
			m_Made = aNode;
			return aNode;
		}
		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set { Set(new JSONClass())[aKey] = value; }
		}
		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
			set { Set(new JSONArray()).Add(value); }
		}
		public override void Add(string aKey, JSONNode aItem)
		{
			if (aKey == null) Set(new JSONArray()).Add(aItem);
			else Set(new JSONClass()).Add(aKey, aItem);
		}
		public override JSONClass AsObject { get { return null; } }
		public override JSONArray AsArray { get { return null; } }
		protected override void SetValue(string aRaw) { Set(new JSONData(aRaw, true)); }
		protected override bool IsNothing { get { return true; } }
		internal override void Write(StringBuilder sb) { sb.Append("null"); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
		public static JSONNode LoadFromCompressedFile(string aFileName) { return JSONNode.LoadFromCompressedFile(aFileName); }
	}

	// Reads JSON text into nodes (null when the text is not JSON); numbers keep their text.
	internal class JSONParser
	{
		private readonly string s;
		private int p;

		private JSONParser(string aText) { s = aText; }

		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null) return null;
			// Text before the document (such as a binary length header) is passed over, as the
			// callers' files carry one (AldeLia.FileMap).
			for (int start = 0; start >= 0; start = start < aJSON.Length ? aJSON.IndexOfAny(new[] { '{', '[' }, start + 1) : -1)
			{
				var parser = new JSONParser(aJSON) { p = start };
				try
				{
					JSONNode n = parser.ReadValue();
					parser.SkipWs();
					if (parser.p == aJSON.Length) return n;
				}
				catch (FormatException) { }
				catch (IndexOutOfRangeException) { }
			}
			return null;
		}

		internal static void WriteNode(StringBuilder sb, JSONNode n)
		{
			if (ReferenceEquals(n, null)) sb.Append("null"); else n.Write(sb);
		}

		private void SkipWs() { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }

		private JSONNode ReadValue()
		{
			SkipWs();
			char c = s[p];
			if (c == '{')
			{
				var o = new JSONClass();
				p++; SkipWs();
				if (s[p] == '}') { p++; return o; }
				while (true)
				{
					SkipWs();
					if (s[p] != '"') throw new FormatException();
					string key = ReadString();
					SkipWs();
					if (s[p++] != ':') throw new FormatException();
					o.Add(key, ReadValue());
					SkipWs();
					c = s[p++];
					if (c == '}') return o;
					if (c != ',') throw new FormatException();
				}
			}
			if (c == '[')
			{
				var a = new JSONArray();
				p++; SkipWs();
				if (s[p] == ']') { p++; return a; }
				while (true)
				{
					a.Add(ReadValue());
					SkipWs();
					c = s[p++];
					if (c == ']') return a;
					if (c != ',') throw new FormatException();
				}
			}
			if (c == '"') return new JSONData(ReadString());
			int start = p;
			while (p < s.Length && "{}[],:\" \t\r\n".IndexOf(s[p]) < 0) p++;
			string word = s.Substring(start, p - start);
			double d;
			if (word == "null") return new JSONData(null, true);
			if (word == "true" || word == "false" || double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return new JSONData(word, true);
			throw new FormatException();
		}

		private string ReadString()
		{
			var sb = new StringBuilder();
			p++;
			while (true)
			{
				char c = s[p++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				c = s[p++];
				switch (c)
				{
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u': sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber)); p += 4; break;
				default: sb.Append(c); break;
				}
			}
		}
	}
}
