// Stand-in for the Unity engine's static services: Application, Time, Debug, Physics, PlayerPrefs,
// Screen, SystemInfo, RenderSettings, Gizmos, AudioSettings (plain: simulated time, a JSON prefs file,
// trigger contacts and queries without forces, gizmos that draw nothing).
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

	// No forces are solved and nothing is moved: contacts and queries are read from the colliders'
	// shapes where the scripts have put them.
	public static class Physics
	{
		internal static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity { get; set; } = defaultGravity;

		// The nearest hit along the ray (marched by the distance to each shape); a ray that starts
		// inside a collider does not hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (var (_, s) in Shapes(layerMask)) {
				float t = 0f, d = s.Distance(ray.m_Origin);
				if (d <= 0f) continue;
				for (int i = 0; i < 64 && t <= maxDistance && (!hit || t < hitInfo.distance); i++) {
					if (d < 1E-04f) {
						hit = true;
						hitInfo.distance = t;
						hitInfo.point = ray.m_Origin + ray.m_Direction * t;
						break;
					}
					t += d;
					d = s.Distance(ray.m_Origin + ray.m_Direction * t);
				}
			}
			return hit;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var found = new List<Collider>();
			foreach (var (c, s) in Shapes(layerMask))
				if (s.Distance(position) <= radius) found.Add(c);
			return found.ToArray();
		}
		// Every collider is a trigger here, so queryTriggerInteraction changes nothing.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			return OverlapSphere(position, radius, layerMask);
		}

		// The colliders that take part, on the layers of the mask, with their shapes.
		static IEnumerable<(Collider, Shape)> Shapes(int layerMask)
		{
			foreach (Collider c in Engine.colliders) {
				Shape s;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.live && c.GetShape(out s)) yield return (c, s);
			}
		}

		// ---- contacts ----

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		// After each physics step: pairs of colliders that overlap, one of them under a Rigidbody
		// and not both under the same one, get OnTriggerEnter, then OnTriggerStay while they
		// overlap, and OnTriggerExit when they part (not when one stops taking part), on both.
		internal static void Step()
		{
			var live = new List<(Collider c, Rigidbody body, Shape shape)>();
			foreach (var (c, s) in Shapes(~0)) live.Add((c, c.body, s));
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++) {
					var a = live[i];
					var b = live[j];
					if ((object)a.body == b.body) continue;
					if ((a.shape.center - b.shape.center).magnitude > a.shape.bound + b.shape.bound) continue;
					if (Overlap(a.shape, b.shape)) now.Add((a.c, b.c));
				}
			var was = touching;
			touching = new HashSet<(Collider, Collider)>();
			foreach (var pair in now) {
				if (!pair.Item1.live || !pair.Item2.live) continue;
				touching.Add(pair);
				if (was.Contains(pair)) Send(pair, m => m.OnTriggerStay);
				else Send(pair, m => m.OnTriggerEnter);
			}
			foreach (var pair in was)
				if (!touching.Contains(pair) && pair.Item1.live && pair.Item2.live) Send(pair, m => m.OnTriggerExit);
		}

		static void Send((Collider, Collider) pair, Func<Messages, System.Reflection.MethodInfo> which)
		{
			Engine.SendTrigger(pair.Item1, which, pair.Item2);
			if (pair.Item1.live && pair.Item2.live) Engine.SendTrigger(pair.Item2, which, pair.Item1);
		}

		// Alternating projections between the two cores close in on their nearest points.
		static bool Overlap(Shape a, Shape b)
		{
			float reach = a.radius + b.radius, last = float.MaxValue;
			Vector3 pa = a.Closest(b.Closest(a.center));
			for (int i = 0; i < 32; i++) {
				Vector3 pb = b.Closest(pa);
				float d = (pa - pb).magnitude;
				if (d <= reach) return true;
				if (last - d < 1E-04f) return false;
				last = d;
				pa = a.Closest(pb);
			}
			return false;
		}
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
			Physics.Reset();
			Screen.sleepTimeout = -2;
			RenderSettings.skybox = null;
			Gizmos.color = Color.white;
			Gizmos.matrix = Matrix4x4.identity;
			Caching.enabled = true;
		}
	}
}
