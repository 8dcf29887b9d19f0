// Stand-in for the Unity engine's assets, Resources, AssetBundle and Caching (plain: art assets are
// blank placeholders; a TextAsset's text comes from its file or bundle entry; bundles are the
// stand-in's JSON files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		// A blank shader of that name (the same one each time).
		public static Shader Find(string name)
		{
			Shader s;
			if (name == null) return null;
			// Unlike Unity, whose Shader.Find gives null for an unknown shader, this stub makes a
			// blank shader for any non-null name and returns that same one later.
			if (!found.TryGetValue(name, out s) || s == null)
				found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Mesh : Object { }
	public class Sprite : Object { }

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0 here, unlike Unity, where it is the clip's length in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// Empty body: Unity poses the object from the clip at that time; here nothing moves.
		/// </summary>
		public void SampleAnimation(GameObject go, float time) { }
	}

	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset(string text) { m_Text = text ?? ""; }

		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}

	public sealed class AssetBundleManifest : Object
	{
		internal string[] m_Bundles = new string[0];

		public string[] GetAllAssetBundles() { return (string[])m_Bundles.Clone(); }
	}

	// A stand-in bundle file is a UTF-8 JSON object: { "<assetName>": "<text>" | [ "<string>", ... ] | null }.
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, object> entries = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		readonly List<Object> loaded = new List<Object>();

		AssetBundle() { }

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			if (binary == null) return null;
			try {
				var bundle = new AssetBundle { name = "" };
				using (JsonDocument doc = JsonDocument.Parse(binary)) {
					foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
						JsonElement v = p.Value;
						if (v.ValueKind == JsonValueKind.String) bundle.entries[p.Name] = v.GetString();
						else if (v.ValueKind == JsonValueKind.Array) {
							var list = new List<string>();
							foreach (JsonElement e in v.EnumerateArray())
								list.Add(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText());
							bundle.entries[p.Name] = list.ToArray();
						} else bundle.entries[p.Name] = null;
					}
				}
				return bundle;
			} catch (Exception) {
				Debug.LogError("AssetBundle.LoadFromMemory: the data is not a bundle");
				return null;
			}
		}

		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed || name == null || type == null) return null;
			object entry;
			bool has = entries.TryGetValue(name, out entry);
			Object result = null;
			if (type == typeof(AssetBundleManifest)) {
				if (has && entry is string[])
					result = new AssetBundleManifest { name = name, m_Bundles = (string[])entry };
			} else if (type.IsAssignableFrom(typeof(TextAsset))) {
				if (has && entry is string)
					result = new TextAsset((string)entry) { name = name };
			} else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				Object asset;
				if (Engine.assets.TryGetValue(this.name + "/" + name, out asset))
					result = Resources.Fit(asset, type);
			} else if (Resources.IsArt(type)) {
				result = Resources.Blank(type, name);
			}
			if (result != null) loaded.Add(result);
			return result;
		}

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in loaded)
					if (!(o is GameObject) && !(o is Component)) o.m_Destroyed = true;
			loaded.Clear();
			m_Destroyed = true;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void ClearCache() { cache.Clear(); }

		internal static bool IsArt(Type t)
		{
			return t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(Mesh)
				|| t == typeof(AnimationClip) || t == typeof(Shader);
		}

		internal static Object Blank(Type t, string name)
		{
			var o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		// The asset itself if it is of the type, else the component of that type on a prefab's root.
		internal static Object Fit(Object asset, Type type)
		{
			if (asset == null) return null;
			if (type.IsInstanceOfType(asset)) return asset;
			var go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type))
				return go.GetComponentOfType(type);
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			if (path == null) return null;
			Object asset;
			if (Engine.assets.TryGetValue(path, out asset)) {
				var fit = Fit(asset, typeof(T)) as T;
				if (fit != null) return fit;
			}
			string key = typeof(T).FullName + ":" + path;
			Object cached;
			if (cache.TryGetValue(key, out cached) && cached != null) return (T)cached;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object made = null;
			if (typeof(T) == typeof(TextAsset)) {
				if (Host.resourcesPath != null)
					foreach (string ext in new[] { ".txt", ".json", ".bytes" }) {
						string file = Path.Combine(Host.resourcesPath, path + ext);
						if (File.Exists(file)) {
							made = new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = name };
							break;
						}
					}
			} else if (IsArt(typeof(T))) {
				// Any art path gets a blank, where Unity's Resources.Load gives null for a missing
				// asset.
				made = Blank(typeof(T), name);
			}
			if (made != null) cache[key] = made;
			return (T)made;
		}
	}

	public static class Caching
	{
		public static bool enabled { get; set; } = true;
		public static bool ready { get { return true; } }
		/// <summary>
		/// Deletes nothing and reports success, unlike Unity, which removes the cached bundles.
		/// </summary>
		public static bool CleanCache() { return true; }
	}
}
