// Stand-in for the Boomlagoon JSON library (the game's variant with Int/Long): a small JSON parser and writer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
	public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		string str;
		double number;
		long integer;
		bool isInteger;
		bool boolean;
		JSONObject obj;
		JSONArray array;

		JSONValue(JSONValueType type) { Type = type; }

		// A number keeps its integer text exactly (ids and millisecond times); .Str of a number is its text.
		public string Str
		{
			get { return Type == JSONValueType.String ? str : Type == JSONValueType.Number ? NumberText() : null; }
			set { Set(value); }
		}

		public double Number
		{
			get { return Type == JSONValueType.Number ? (isInteger ? integer : number) : Type == JSONValueType.String ? ParseDouble(str) : 0; }
		}

		// A string holding a number reads as that number; other non-numbers read 0.
		public long Long
		{
			get
			{
				if (Type == JSONValueType.Number)
					return isInteger ? integer : (long)number;
				long l;
				if (Type == JSONValueType.String && long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
					return l;
				return (long)Number;
			}
		}

		public int Int
		{
			get { return (int)Long; }
			set { SetInteger(value); }
		}

		public bool Boolean { get { return Type == JSONValueType.Boolean ? boolean : Type == JSONValueType.Number && Number != 0; } }
		public JSONObject Obj { get { return Type == JSONValueType.Object ? obj : null; } }
		public JSONArray Array { get { return Type == JSONValueType.Array ? array : null; } }

		void Set(string s)
		{
			Type = s == null ? JSONValueType.Null : JSONValueType.String;
			str = s;
		}

		void SetInteger(long l)
		{
			Type = JSONValueType.Number;
			integer = l;
			number = l;
			isInteger = true;
		}

		static double ParseDouble(string s)
		{
			double d;
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		}

		string NumberText()
		{
			return isInteger ? integer.ToString(CultureInfo.InvariantCulture) : number.ToString("R", CultureInfo.InvariantCulture);
		}

		// A JSON null (and a missing element) compares equal to null.
		public static bool operator ==(JSONValue a, JSONValue b)
		{
			bool an = (object)a == null || a.Type == JSONValueType.Null, bn = (object)b == null || b.Type == JSONValueType.Null;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONValue a, JSONValue b) { return !(a == b); }
		public override bool Equals(object o) { return o is JSONValue ? this == (JSONValue)o : o == null && this == null; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static implicit operator JSONValue(string s) { JSONValue v = new JSONValue(JSONValueType.Null); v.Set(s); return v; }
		public static implicit operator JSONValue(long l) { JSONValue v = new JSONValue(JSONValueType.Number); v.SetInteger(l); return v; }
		public static implicit operator JSONValue(int i) { return (long)i; }
		public static implicit operator JSONValue(bool b) { return new JSONValue(JSONValueType.Boolean) { boolean = b }; }
		public static implicit operator JSONValue(JSONObject o) { return o == null ? new JSONValue(JSONValueType.Null) : new JSONValue(JSONValueType.Object) { obj = o }; }
		public static implicit operator JSONValue(JSONArray a) { return a == null ? new JSONValue(JSONValueType.Null) : new JSONValue(JSONValueType.Array) { array = a }; }
		public static implicit operator JSONValue(float f) { return double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture); }

		public static implicit operator JSONValue(double d)
		{
			if (d == Math.Floor(d) && Math.Abs(d) < 9e15)
				return (long)d;
			return new JSONValue(JSONValueType.Number) { number = d };
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			switch (Type)
			{
				case JSONValueType.String: WriteString(sb, str); break;
				case JSONValueType.Number: sb.Append(NumberText()); break;
				case JSONValueType.Boolean: sb.Append(boolean ? "true" : "false"); break;
				case JSONValueType.Object: obj.Write(sb); break;
				case JSONValueType.Array: array.Write(sb); break;
				default: sb.Append("null"); break;
			}
		}

		internal static void Write(StringBuilder sb, JSONValue v)
		{
			if ((object)v == null) sb.Append("null");
			else v.Write(sb);
		}

		internal static void WriteString(StringBuilder sb, string s)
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
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		// The parser: throws FormatException on bad input; JSONObject.Parse / JSONArray.Parse turn that into null.
		internal static JSONValue Parse(string s, ref int p)
		{
			SkipSpace(s, ref p);
			if (p >= s.Length) throw new FormatException();
			char c = s[p];
			if (c == '{')
			{
				JSONObject o = new JSONObject();
				p++;
				SkipSpace(s, ref p);
				if (s[p] == '}') { p++; return o; }
				while (true)
				{
					SkipSpace(s, ref p);
					string key = ParseString(s, ref p);
					SkipSpace(s, ref p);
					Expect(s, ref p, ':');
					o[key] = Parse(s, ref p);
					SkipSpace(s, ref p);
					if (s[p] == '}') { p++; return o; }
					Expect(s, ref p, ',');
				}
			}
			if (c == '[')
			{
				JSONArray a = new JSONArray();
				p++;
				SkipSpace(s, ref p);
				if (s[p] == ']') { p++; return a; }
				while (true)
				{
					a.Add(Parse(s, ref p));
					SkipSpace(s, ref p);
					if (s[p] == ']') { p++; return a; }
					Expect(s, ref p, ',');
				}
			}
			if (c == '"') return ParseString(s, ref p);
			if (Word(s, ref p, "true")) return true;
			if (Word(s, ref p, "false")) return false;
			if (Word(s, ref p, "null")) return new JSONValue(JSONValueType.Null);
			int start = p;
			bool integral = true;
			while (p < s.Length && "+-0123456789.eE".IndexOf(s[p]) >= 0)
			{
				if (s[p] == '.' || s[p] == 'e' || s[p] == 'E') integral = false;
				p++;
			}
			string text = s.Substring(start, p - start);
			long l;
			if (integral && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
				return l;
			double d;
			if (text.Length == 0 || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw new FormatException();
			return new JSONValue(JSONValueType.Number) { number = d };
		}

		static void SkipSpace(string s, ref int p)
		{
			while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
		}

		static void Expect(string s, ref int p, char c)
		{
			if (p >= s.Length || s[p] != c) throw new FormatException();
			p++;
		}

		static bool Word(string s, ref int p, string w)
		{
			if (string.CompareOrdinal(s, p, w, 0, w.Length) != 0) return false;
			p += w.Length;
			return true;
		}

		static string ParseString(string s, ref int p)
		{
			Expect(s, ref p, '"');
			StringBuilder sb = new StringBuilder();
			while (s[p] != '"')
			{
				char c = s[p++];
				if (c != '\\') { sb.Append(c); continue; }
				c = s[p++];
				switch (c)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber)); p += 4; break;
					default: sb.Append(c); break;
				}
			}
			p++;
			return sb.ToString();
		}

		internal static JSONValue ParseAll(string text)
		{
			if (text == null) return null;
			try
			{
				int p = 0;
				JSONValue v = Parse(text, ref p);
				SkipSpace(text, ref p);
				return p == text.Length ? v : null;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is OverflowException)
			{
				return null;
			}
		}
	}

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		// An absent key reads null; setting adds or replaces.
		public JSONValue this[string key]
		{
			get { JSONValue v; return values.TryGetValue(key, out v) ? v : null; }
			set { values[key] = value; }
		}

		public void Add(string key, JSONValue value) { values[key] = value; }

		public static JSONObject Parse(string text)
		{
			JSONValue v = JSONValue.ParseAll(text);
			return (object)v == null ? null : v.Obj;
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONValue> kv in values)
			{
				if (!first) sb.Append(',');
				first = false;
				JSONValue.WriteString(sb, kv.Key);
				sb.Append(':');
				JSONValue.Write(sb, kv.Value);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		readonly List<JSONValue> values = new List<JSONValue>();

		public JSONArray() { }

		// A deep copy.
		public JSONArray(JSONArray array) { values.AddRange(Parse(array.ToString()).values); }

		// Reading past the end gives null.
		public JSONValue this[int index]
		{
			get { return index >= 0 && index < values.Count ? values[index] : null; }
			set { values[index] = value; }
		}

		public int Length { get { return values.Count; } }

		public void Add(JSONValue value) { values.Add(value); }
		public List<JSONValue> GetList() { return values; }

		public static JSONArray Parse(string text)
		{
			JSONValue v = JSONValue.ParseAll(text);
			return (object)v == null ? null : v.Array;
		}

		public IEnumerator<JSONValue> GetEnumerator() { return values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < values.Count; i++)
			{
				if (i > 0) sb.Append(',');
				JSONValue.Write(sb, values[i]);
			}
			sb.Append(']');
		}
	}
}
