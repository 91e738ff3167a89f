// Stand-in for the Unity engine API: PlayerPrefs, kept in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> s_Values;   // key -> { type, value }
		static string s_FilePath;

		// The file the values are kept in (default: PlayerPrefs.json in EngineHost.DataFolder).
		public static string FilePath
		{
			get { return s_FilePath ?? Path.Combine(EngineHost.DataFolder, "PlayerPrefs.json"); }
			set { s_FilePath = value; s_Values = null; }
		}

		static Dictionary<string, string[]> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, string[]>();
				if (File.Exists(FilePath))
				{
					Dictionary<string, string[]> read = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
					if (read != null) s_Values = read;
				}
				return s_Values;
			}
		}

		static void Set(string key, string type, string value)
		{
			// Every change writes the file at once; Unity keeps changes in memory until Save or
			// quit.
			Values[key] = new[] { type, value };
			Save();
		}
		static string Get(string key, string type)
		{
			return Values.TryGetValue(key, out string[] v) && v.Length == 2 && v[0] == type ? v[1] : null;
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "float"); return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
