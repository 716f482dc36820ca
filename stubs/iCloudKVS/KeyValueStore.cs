// Stand-in for the iCloud key-value store (NSUbiquitousKeyValueStore): strings kept in iCloudKVS.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace iCloudKVS
{
	public static class KeyValueStore
	{
		static string FilePath => Path.Combine(Application.persistentDataPath, "iCloudKVS.json");

		static Dictionary<string, string> Load()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
		}

		public static string GetString(string key)
		{
			return Load().TryGetValue(key, out string value) ? value : null;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> store = Load();
			store[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}
	}
}
