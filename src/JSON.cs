using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// A JSON object. A missing key gives the type's empty value.
/// </summary>
public class JSON
{
	public Dictionary<string, object> fields = new Dictionary<string, object>();

	public JSON()
	{
	}

	private JSON(JObject json)
	{
		foreach (KeyValuePair<string, JToken> field in json)
		{
			fields.Add(field.Key, field.Value);
		}
	}

	/// <summary>
	/// Null when the text is not a JSON object.
	/// </summary>
	public static JSON Parse(string text)
	{
		try
		{
			return new JSON(JObject.Parse(text));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private JToken Get(string key)
	{
		object value;
		JToken token = fields.TryGetValue(key, out value) ? value as JToken : null;
		return token == null || token.Type == JTokenType.Null ? null : token;
	}

	public bool ToBoolean(string key)
	{
		JToken token = Get(key);
		return token != null && token.ToObject<bool>();
	}

	public string ToString(string key)
	{
		JToken token = Get(key);
		return token == null ? string.Empty : token.ToObject<string>();
	}

	public int ToInt(string key)
	{
		JToken token = Get(key);
		return token == null ? 0 : token.ToObject<int>();
	}

	public JSON ToJSON(string key)
	{
		JObject json = Get(key) as JObject;
		return json == null ? new JSON() : new JSON(json);
	}

	/// <summary>
	/// T is string or JSON.
	/// </summary>
	public T[] ToArray<T>(string key)
	{
		JArray array = Get(key) as JArray;
		if (array == null)
		{
			return new T[0];
		}
		return array.Select(item => item is JObject ? (T)(object)new JSON((JObject)item) : item.ToObject<T>()).ToArray();
	}
}
