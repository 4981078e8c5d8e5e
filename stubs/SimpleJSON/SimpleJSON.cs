// Stands in for SimpleJSON (JSON.Parse, JSONNode and its kinds), parsing with System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONNode(); } }
		public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } }

		/// <summary>
		/// AsDouble is private in this stub, whereas SimpleJSON exposes it publicly; only AsInt and
		/// AsFloat read it here, and text that does not parse as a number gives 0.
		/// </summary>
		double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; } }
		public int AsInt { get { return (int)AsDouble; } }
		public float AsFloat { get { return (float)AsDouble; } }
		public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }

		public static implicit operator string(JSONNode d)
		{
			return d == null || d.GetType() == typeof(JSONNode) ? null : d.Value;
		}
	}

	public class JSONArray : JSONNode
	{
		internal List<JSONNode> _list = new List<JSONNode>();
		public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < _list.Count ? _list[aIndex] : new JSONNode(); } }
		public override int Count { get { return _list.Count; } }
	}

	public class JSONClass : JSONNode
	{
		internal Dictionary<string, JSONNode> _dict = new Dictionary<string, JSONNode>();
		public override JSONNode this[string aKey] { get { JSONNode n; return _dict.TryGetValue(aKey, out n) ? n : new JSONNode(); } }
		public override JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < _dict.Count ? new List<JSONNode>(_dict.Values)[aIndex] : new JSONNode(); } }
		public override int Count { get { return _dict.Count; } }
	}

	public class JSONData : JSONNode
	{
		string _data;
		public JSONData(string aData) { _data = aData; }
		public override string Value { get { return _data; } }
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
				return new JSONData(e.GetString());
			default:
				return new JSONData(e.GetRawText());
			}
		}
	}
}
