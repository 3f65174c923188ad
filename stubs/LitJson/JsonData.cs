// Stand-in for LitJson: JsonMapper.ToObject parses text into JsonData, on System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace LitJson {
	public static class JsonMapper {
		public static JsonData ToObject(string json) => new JsonData(JsonDocument.Parse(json).RootElement.Clone());
	}

	public class JsonData {
		readonly JsonElement e;
		internal JsonData(JsonElement e) { this.e = e; }

		public bool IsArray => e.ValueKind == JsonValueKind.Array;
		public int Count => IsArray ? e.GetArrayLength() : Keys.Count;
		public ICollection<string> Keys {
			get {
				var keys = new List<string>();
				foreach (var p in e.EnumerateObject()) keys.Add(p.Name);
				return keys;
			}
		}
		public JsonData this[string key] => new JsonData(e.GetProperty(key));
		public JsonData this[int index] => new JsonData(e[index]);

		/// <summary>
		/// A non-string value throws InvalidOperationException here; LitJson throws
		/// InvalidCastException.
		/// </summary>
		public static explicit operator string(JsonData d) => d.e.GetString();
		public static explicit operator int(JsonData d) => d.e.GetInt32();
	}
}
