// Stand-in for the Unity engine: Resources. The game's prefabs come from plain data files
// (Resources/Prefabs/*.prefabs, the format at the top of Scene.prefabs); text files are TextAssets;
// everything else is art and gets a blank placeholder of its folder's kind.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// Prefabs are built from the .prefabs data, which is read once on the first Load, and .txt
	/// files become TextAssets. Any other path gets a blank object of the type asked for, or of its
	/// folder's kind, so a missing asset gives a placeholder here rather than the null that Unity
	/// returns.
	/// </summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Dictionary<string, List<string[]>> prefabs;
		static Dictionary<string, Type> folders = new Dictionary<string, Type>();
		internal static Dictionary<string, int> layers = new Dictionary<string, int>();
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type type)
		{
			Read();
			Object o;
			// The cache is keyed by path alone, so once a path has loaded, a later type argument
			// is ignored; Unity returns null when the asset is not of the type asked for.
			if (loaded.TryGetValue(path, out o)) return o;
			List<string[]> lines;
			string text = Path.Combine(Folder, path + ".txt");
			if (prefabs.TryGetValue(path, out lines)) o = Build(path, lines);
			else if (File.Exists(text)) o = new TextAsset { text = File.ReadAllText(text) };
			else
			{
				Type kind;
				if (type == null || type == typeof(Object)) type = folders.TryGetValue(path.Split('/')[0], out kind) ? kind : typeof(Texture2D);
				o = type == typeof(GameObject) ? new GameObject(path, false) { lenient = true } : (Object)Activator.CreateInstance(type, true);
			}
			o.name = Path.GetFileName(path);
			return loaded[path] = o;
		}
		/// <summary>
		/// This does nothing here, while Unity unloads unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static void Read()
		{
			if (prefabs != null) return;
			prefabs = new Dictionary<string, List<string[]>>();
			List<string[]> current = null;
			string dir = Path.Combine(Folder, "Prefabs");
			if (!Directory.Exists(dir)) return;
			foreach (string file in Directory.GetFiles(dir, "*.prefabs"))
				foreach (string raw in File.ReadAllLines(file))
				{
					var words = new List<string>();
					foreach (Match m in Regex.Matches(raw.Split('#')[0], "(\\S*\"[^\"]*\"\\S*|\\S+)")) words.Add(m.Value.Replace("\"", ""));
					if (words.Count == 0) continue;
					if (words[0] == "layer") layers[words[2]] = int.Parse(words[1]);
					else if (words[0] == "folder") folders[words[1]] = Type.GetType("UnityEngine." + words[2]);
					else if (words[0] == "prefab") prefabs[words[1]] = current = new List<string[]>();
					else current.Add(words.ToArray());
				}
		}

		// A prefab asset: out of the scene, copied into it by Instantiate.
		static GameObject Build(string path, List<string[]> lines)
		{
			var root = new GameObject(Path.GetFileName(path), false) { lenient = true };
			var fields = new List<KeyValuePair<object, string[]>>();
			foreach (string[] words in lines)
			{
				Transform t = words[0] == "." ? root.transform : root.transform.Find(words[0]);
				if (words.Length < 2) continue;
				if (words[1] == "Active") { t.gameObject.activeSelf = bool.Parse(words[2]); continue; }
				if (words[1] == "Layer") { t.gameObject.layer = int.Parse(words[2]); continue; }
				object target = words[1] == "Transform" ? t : t.gameObject.GetComponent(FindType(words[1])) ?? t.gameObject.AddComponent(FindType(words[1]));
				fields.Add(new KeyValuePair<object, string[]>(target, words));
			}
			foreach (var f in fields)
				for (int i = 2; i < f.Value.Length; i++)
				{
					int eq = f.Value[i].IndexOf('=');
					Set(f.Key, f.Value[i].Substring(0, eq), f.Value[i].Substring(eq + 1), root);
				}
			return root;
		}

		static Type FindType(string name)
		{
			foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly).Assemblies)
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new Exception("Prefab data names an unknown component " + name);
		}

		static void Set(object target, string member, string value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(member, all);
				if (f != null) { f.SetValue(target, Parse(f.FieldType, value, root)); return; }
				PropertyInfo p = t.GetProperty(member, all);
				if (p != null) { p.SetValue(target, Parse(p.PropertyType, value, root)); return; }
			}
			throw new Exception("Prefab data names an unknown field " + member + " of " + target.GetType().Name);
		}

		static object Parse(Type type, string v, GameObject root)
		{
			if (type.IsArray)
			{
				string[] items = v.Length == 0 ? new string[0] : v.Split(';');
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Parse(type.GetElementType(), items[i], root), i);
				return a;
			}
			if (v.StartsWith("@"))
			{
				Transform t = v == "@." ? root.transform : root.transform.Find(v.Substring(1));
				if (type == typeof(GameObject)) return t.gameObject;
				return type == typeof(Transform) ? t : t.gameObject.GetComponent(type);
			}
			if (v.StartsWith("res:")) return Load(v.Substring(4), type);
			if (type.IsEnum) return Enum.Parse(type, v);
			if (type == typeof(string)) return v;
			if (type == typeof(bool) || type == typeof(int) || type == typeof(float)) return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
			float[] n = Array.ConvertAll(v.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			throw new Exception("Prefab data can't give a " + type.Name);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
