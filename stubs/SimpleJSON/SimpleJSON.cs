// Stands in for SimpleJSON (JSON.Parse, JSONNode and its kinds), parsing with System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode : IEnumerable<JSONNode>
	{
		public virtual JSONNode this[string aKey] { get { return new JSONNode(); } }
		public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

		double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; } }
		public int AsInt { get { return (int)AsDouble; } }
		public float AsFloat { get { return (float)AsDouble; } }
		public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public JSONClass AsObject { get { return this as JSONClass; } }

		public static implicit operator string(JSONNode d)
		{
			return d == null || d.GetType() == typeof(JSONNode) ? null : d.Value;
		}

		public IEnumerator<JSONNode> GetEnumerator() { return Childs.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public override string ToString() { return ""; }

		internal static string Quote(string s) { return JsonSerializer.Serialize(s); }
	}

	public class JSONArray : JSONNode
	{
		internal List<JSONNode> _list = new List<JSONNode>();
		public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < _list.Count ? _list[aIndex] : new JSONNode(); } }
		public override int Count { get { return _list.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return _list; } }
		public override string ToString() { return "[" + string.Join(",", _list) + "]"; }
	}

	public class JSONClass : JSONNode
	{
		internal Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();
		public override JSONNode this[string aKey] { get { JSONNode n; return _dict.TryGetValue(aKey, out n) ? n : new JSONNode(); } }
		public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < _dict.Count ? new List<JSONNode>(_dict.Values)[aIndex] : new JSONNode(); } }
		public override int Count { get { return _dict.Count; } }
		public override IEnumerable<JSONNode> Childs { get { return _dict.Values; } }
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (KeyValuePair<string, JSONNode> kv in _dict)
			{
				if (sb.Length > 1) sb.Append(',');
				sb.Append(Quote(kv.Key)).Append(':').Append(kv.Value.ToString());
			}
			return sb.Append('}').ToString();
		}
	}

	public class JSONData : JSONNode
	{
		string _data;
		bool _quoted;
		public JSONData(string aData, bool aQuoted) { _data = aData; _quoted = aQuoted; }
		public override string Value { get { return _data; } }
		public override string ToString() { return _quoted ? Quote(_data) : _data; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(aJSON.TrimStart('\uFEFF'), options))
				return Convert(doc.RootElement);
		}

		static JSONNode Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				JSONClass c = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject())
					c._dict[p.Name] = Convert(p.Value);
				return c;
			case JsonValueKind.Array:
				JSONArray a = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray())
					a._list.Add(Convert(item));
				return a;
			case JsonValueKind.String:
				return new JSONData(e.GetString(), true);
			default:
				return new JSONData(e.GetRawText(), false);
			}
		}
	}
}
