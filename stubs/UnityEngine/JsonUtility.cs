// Stand-in for the Unity engine API: JsonUtility over the serialized fields (public or [SerializeField], not [NonSerialized]).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			JsonNode node = Write(obj, obj.GetType(), 0);
			return node.ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			// A MonoBehaviour type is created through its constructor here, unlike Unity, which
			// throws an ArgumentException when FromJson is asked to create a MonoBehaviour or
			// ScriptableObject.
			object target = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
			Fill(target, JsonNode.Parse(json) as JsonObject);
			return target;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			Fill(objectToOverwrite, JsonNode.Parse(json) as JsonObject);
		}

		/// <summary>
		/// Fields whose type is a custom class or struct without [Serializable] are still written
		/// and read here, unlike Unity, which skips them.
		/// </summary>
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
		}

		static void Fill(object target, JsonObject obj)
		{
			if (obj == null) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (!obj.TryGetPropertyValue(f.Name, out JsonNode value)) continue;
				f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
			}
		}

		static object Read(JsonNode node, Type type, object existing)
		{
			if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : (type == typeof(string) ? "" : existing);
			if (type == typeof(string)) return node is JsonValue sv && sv.TryGetValue(out string s) ? s : node.ToJsonString();
			if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(Number(node), CultureInfo.InvariantCulture));
			if (type == typeof(bool)) return node.GetValue<JsonElement>().ValueKind == JsonValueKind.True || (node.GetValue<JsonElement>().ValueKind == JsonValueKind.Number && Number(node) != 0);
			if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(Number(node), type, CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				JsonArray arr = node as JsonArray ?? new JsonArray();
				Array a = Array.CreateInstance(type.GetElementType(), arr.Count);
				for (int i = 0; i < arr.Count; i++) a.SetValue(Read(arr[i], type.GetElementType(), null), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				Type et = type.GetGenericArguments()[0];
				if (node is JsonArray arr) foreach (JsonNode e in arr) list.Add(Read(e, et, null));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type)) return existing;
			object target = existing ?? (type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true));
			Fill(target, node as JsonObject);
			return target;
		}
		static double Number(JsonNode node)
		{
			JsonElement e = node.GetValue<JsonElement>();
			if (e.ValueKind == JsonValueKind.Number) return e.GetDouble();
			if (e.ValueKind == JsonValueKind.True) return 1;
			if (e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
			return 0;
		}

		static JsonNode Write(object value, Type type, int depth)
		{
			if (value == null)
			{
				if (type == typeof(string)) return JsonValue.Create("");
				if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) return new JsonArray();
				if (typeof(Object).IsAssignableFrom(type)) return new JsonObject { ["instanceID"] = 0 };
				if (depth > 10) return new JsonObject();
				value = Activator.CreateInstance(type, true);
			}
			if (value is string s) return JsonValue.Create(s);
			if (value is bool b) return JsonValue.Create(b);
			if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (value is float f) return JsonValue.Create(f);
			if (value is double d) return JsonValue.Create(d);
			if (type.IsPrimitive || value is decimal) return JsonValue.Create(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
			if (value is Object o) return new JsonObject { ["instanceID"] = o.GetInstanceID() };
			if (value is IList list && (type.IsArray || type.IsGenericType))
			{
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				JsonArray arr = new JsonArray();
				foreach (object e in list) arr.Add(Write(e, et, depth + 1));
				return arr;
			}
			JsonObject obj = new JsonObject();
			foreach (FieldInfo fi in Fields(value.GetType())) obj[fi.Name] = Write(fi.GetValue(value), fi.FieldType, depth + 1);
			return obj;
		}
	}
}
