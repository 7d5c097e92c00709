// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in a JSON file whose path is the environment
// variable GINRUMMY_PREFS (default playerprefs.json in the current directory); read on first use,
// written on each Set/Delete and on Save.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, object> prefs;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GINRUMMY_PREFS");
				return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
			}
		}

		/// <summary>Stand-in only: re-reads the file (after GINRUMMY_PREFS changed).</summary>
		public static void Reload()
		{
			lock (gate) prefs = null;
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
						: new Dictionary<string, object>();
				return prefs;
			}
		}

		/// <summary>
		/// Writes the file on every change, while Unity keeps changes in memory until Save or quit.
		/// </summary>
		static void Set(string key, object value)
		{
			lock (gate)
			{
				Prefs[key] = value;
				Write();
			}
		}

		static void Write()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
		}

		static object Get(string key)
		{
			lock (gate) return Prefs.TryGetValue(key, out object v) ? v : null;
		}

		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void SetInt(string key, int value) => Set(key, (long)value);
		public static void SetFloat(string key, float value) => Set(key, (double)value);
		public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key) is long l ? (int)l : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is double d ? (float)d : defaultValue;
		public static bool HasKey(string key) => Get(key) != null;

		public static void DeleteKey(string key)
		{
			lock (gate) if (Prefs.Remove(key)) Write();
		}

		public static void DeleteAll()
		{
			lock (gate) { Prefs.Clear(); Write(); }
		}

		public static void Save()
		{
			lock (gate) Write();
		}
	}
}
