// Stand-in for the Unity engine: Application, Debug, PlayerPrefs (kept in a file in the data folder) and LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// This stub only logs the address, whereas Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static Action<string> Output = Console.WriteLine;
		public static void Log(object message) { Output("" + message); }
		public static void LogWarning(object message) { Output("Warning: " + message); }
		public static void LogError(object message) { Output("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File_ { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(File_))
				foreach (string line in File.ReadAllLines(File_))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
				}
			return values;
		}
		static string Get(string key) { string v; return Values().TryGetValue(key, out v) ? v : null; }
		/// <summary>
		/// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
		/// until Save is called or the player quits.
		/// </summary>
		static void Set(string key, string v) { Values()[key] = v; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { string v = Get(key); int r; return v != null && int.TryParse(v, out r) ? r : d; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float d) { string v = Get(key); float r; return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : d; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string d) { return Get(key) ?? d; }
		public static void SetInt(string key, int v) { Set(key, v.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float v) { Set(key, v.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string v) { Set(key, v); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var p in Values()) lines.Add(p.Key + "\t" + p.Value.Replace("\\", "\\\\").Replace("\n", "\\n"));
			File.WriteAllLines(File_, lines);
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer(string name) { int l; return Resources.layers.TryGetValue(name, out l) ? l : -1; }
	}
}
