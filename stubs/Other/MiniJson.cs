// Stand-in for the three MiniJSON copies the game carries (MiniJSONJoey.Json,
// MiniJSONGallalia.Json, MiniJSONFenretec): one implementation on System.Text.Json that gives
// MiniJSON's shapes back (Dictionary<string,object>, List<object>, long, double, string, bool, null).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

static class MiniJson
{
	/// <summary>The value the text holds, or null when it is not JSON.</summary>
	public static object Deserialize(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object ToObject(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	public static string Serialize(object obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream)) Write(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static void Write(Utf8JsonWriter w, object value)
	{
		if (value == null) w.WriteNullValue();
		else if (value is string) w.WriteStringValue((string)value);
		else if (value is bool) w.WriteBooleanValue((bool)value);
		else if (value is IDictionary)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				w.WritePropertyName(entry.Key.ToString());
				Write(w, entry.Value);
			}
			w.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			w.WriteStartArray();
			foreach (object item in (IEnumerable)value) Write(w, item);
			w.WriteEndArray();
		}
		else if (value is float || value is double || value is decimal) w.WriteNumberValue(System.Convert.ToDouble(value));
		else if (value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ushort || value is ulong)
			w.WriteNumberValue(System.Convert.ToInt64(value));
		else w.WriteStringValue(value.ToString());
	}
}

namespace MiniJSONJoey
{
	public static class Json
	{
		public static object Deserialize(string json) { return MiniJson.Deserialize(json); }
		public static string Serialize(object obj) { return MiniJson.Serialize(obj); }
	}
}

namespace MiniJSONGallalia
{
	public static class Json
	{
		public static object Deserialize(string json) { return MiniJson.Deserialize(json); }
	}
}

public static class MiniJSONFenretec
{
	public static string jsonEncode(object json) { return MiniJson.Serialize(json); }
	public static object jsonDecode(string json) { return MiniJson.Deserialize(json); }
}
