// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file whose path the host sets.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> _values = new Dictionary<string, object>();
		private static string _path;

		/// <summary>
		/// The host's call: reads the file if there is one; Save writes it. Null keeps them in memory.
		/// </summary>
		public static void Open(string path)
		{
			_path = path;
			_values = new Dictionary<string, object>();
			if (path == null || !File.Exists(path))
			{
				return;
			}
			foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
			{
				_values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			_values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			_values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			_values.Remove(key);
		}

		public static void Save()
		{
			if (_path != null)
			{
				File.WriteAllText(_path, JsonSerializer.Serialize(_values));
			}
		}
	}
}
