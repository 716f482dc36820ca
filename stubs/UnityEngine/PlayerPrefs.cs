// Stand-in for Unity's UnityEngine.PlayerPrefs: a dictionary loaded on first use from PlayerPrefs.json in persistentDataPath, written there by Save().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> data;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, string> Data => data ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

		static string Get(string key, char type) => Data.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static void SetString(string key, string value) { Data[key] = "s:" + value; }
		public static void SetInt(string key, int value) { Data[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Data[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void DeleteAll() { Data.Clear(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
	}
}
