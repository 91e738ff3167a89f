using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reads JSON text into plain objects: objects become Dictionary&lt;string, object&gt;, arrays
/// List&lt;object&gt;, whole numbers long, other numbers double.
/// </summary>
public static class JSONUtility
{
	/// <summary>
	/// Text that is not JSON throws JsonReaderException.
	/// </summary>
	public static object FromJSON(string json)
	{
		using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
		{
			// Date-like text stays a string, as in the reply.
			reader.DateParseHandling = DateParseHandling.None;
			return ToPlain(JToken.ReadFrom(reader));
		}
	}

	static object ToPlain(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				{
					Dictionary<string, object> dic = new Dictionary<string, object>();
					foreach (JProperty property in ((JObject)token).Properties())
					{
						dic[property.Name] = ToPlain(property.Value);
					}
					return dic;
				}
			case JTokenType.Array:
				{
					List<object> list = new List<object>();
					foreach (JToken item in (JArray)token)
					{
						list.Add(ToPlain(item));
					}
					return list;
				}
			case JTokenType.Integer:
				return token.Value<long>();
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.String:
				return token.Value<string>();
			case JTokenType.Boolean:
				return token.Value<bool>();
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return token.ToString();
		}
	}
}
