// Stand-in for the Unity engine's static services: Application, Time, Debug, Physics, PlayerPrefs,
// Screen, SystemInfo, RenderSettings, Gizmos, AudioSettings (plain: simulated time, a JSON prefs file,
// physics that finds nothing, gizmos that draw nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { Host.LoadScene(name); }

		public static void OpenURL(string url)
		{
			Host.openedURLs.Add(url);
			Engine.Print("[url] " + url);
		}

		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return Host.loadedScene; } }
		public static string version { get { return "1.0.0"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }

		// Beside the PlayerPrefs file, so a test that moves one moves both.
		public static string persistentDataPath {
			get {
				string dir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Host.prefsPath)), "persistentData");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Unknown = 42,
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.inFixedUpdate ? Engine.fixedDeltaTime : Engine.deltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }
		public static float time { get { return (float)Engine.time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
		public static int frameCount { get { return Engine.frameCount; } }
		public static float timeScale {
			get { return Engine.timeScale; }
			set { Engine.timeScale = value < 0f ? 0f : value; }
		}
	}

	public static class Debug
	{
		static readonly object gate = new object();

		public static bool isDebugBuild { get { return true; } }

		static void Write(string line)
		{
			lock (gate) Host.log.Add(line);
			Engine.Print(line);
		}
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(Text(message)); }
		public static void Log(object message, Object context) { Write(Text(message)); }
		public static void LogWarning(object message) { Write("[warning] " + Text(message)); }
		public static void LogWarning(object message, Object context) { Write("[warning] " + Text(message)); }
		public static void LogError(object message) { Write("[error] " + Text(message)); }
		public static void LogError(object message, Object context) { Write("[error] " + Text(message)); }
		public static void Break() { Write("[break]"); }
	}

	public static class Physics
	{
		internal static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity { get; set; } = defaultGravity;

		// Nothing is solved here: rays hit nothing, spheres overlap nothing.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return new Collider[0]; }
	}

	// Kept in memory and written to Host.prefsPath (a JSON object of ints and strings) on every Set.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string dataPath;

		internal static void Forget() { data = null; }

		static Dictionary<string, object> Data()
		{
			string path = Host.prefsPath;
			if (data != null && path == dataPath) return data;
			data = new Dictionary<string, object>();
			dataPath = path;
			if (path != null && File.Exists(path)) {
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path, Encoding.UTF8))) {
					foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
						if (p.Value.ValueKind == JsonValueKind.String) data[p.Name] = p.Value.GetString();
						else if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out int n)) data[p.Name] = n;
					}
				}
			}
			return data;
		}

		static void Save()
		{
			if (dataPath == null) return;
			string dir = Path.GetDirectoryName(Path.GetFullPath(dataPath));
			Directory.CreateDirectory(dir);
			using (var stream = new MemoryStream()) {
				using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
					w.WriteStartObject();
					foreach (var kv in data) {
						if (kv.Value is int) w.WriteNumber(kv.Key, (int)kv.Value);
						else w.WriteString(kv.Key, (string)kv.Value);
					}
					w.WriteEndObject();
				}
				File.WriteAllBytes(dataPath, stream.ToArray());
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Data().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Data().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Data()[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Data()[key] = value ?? "";
			Save();
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = -2;
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		internal static bool fullScreen = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string operatingSystem { get { return "StandIn OS 1.0"; } }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public static class AudioSettings
	{
		// The simulated clock (unscaled).
		public static double dspTime { get { return Engine.realtime; } }
	}

	// Draws nothing; keeps the colour and matrix.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	// Settings that Host.Reset puts back.
	static class Statics
	{
		internal static void Reset()
		{
			Physics.gravity = Physics.defaultGravity;
			Screen.sleepTimeout = -2;
			RenderSettings.skybox = null;
			Gizmos.color = Color.white;
			Gizmos.matrix = Matrix4x4.identity;
			Caching.enabled = true;
		}
	}
}
