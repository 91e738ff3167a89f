// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): ObscuredPrefs, kept in PlayerPrefs under the same keys.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static string GetString(string key, string defaultValue = "")
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}
	}
}
