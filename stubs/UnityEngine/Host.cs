// Stand-in for the Unity engine's player loop, scene loading and object registry (plain: the host
// drives frames through Host; scenes are builders the host registers; time is simulated).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace UnityEngine
{
	// The stand-in-only API the host and the tests use.
	public static class Host
	{
		public static float frameTime = 0.02f;
		public static string loadedScene;
		public static string prefsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "playerprefs.json");
		public static string resourcesPath;
		public static List<string> log = new List<string>();
		public static bool printLog = true;
		public static List<string> openedURLs = new List<string>();
		// A certificate the device trusts beside the system's (the server stand-in's own), for WWW's HTTPS.
		public static X509Certificate2 trustedCertificate;

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
		public static void LoadScene(string name) { Engine.LoadScene(name); }

		public static void Frame() { Engine.Frame(); }
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
		public static bool RunUntil(Func<bool> done, int maxFrames = 5000)
		{
			for (int i = 0; i < maxFrames && !done(); i++)
				Engine.Frame();
			return done();
		}

		public static void MakePrefab(GameObject root) { Engine.MakePrefab(root); }
		public static void RegisterAsset(string path, Object asset) { Engine.RegisterAsset(path, asset); }

		// Sets what Animator.GetCurrentAnimatorStateInfo(layer) reports, whatever its controller says.
		public static void SetAnimatorState(Animator animator, string fullPath, string tag = null, int layer = 0)
		{
			animator.SetState(layer, new AnimatorStateInfo(fullPath, tag));
		}

		public static void Reset() { Engine.Reset(); }
	}

	// The message methods of one MonoBehaviour type, found by name at any access level.
	sealed class Messages
	{
		internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
		internal MethodInfo OnTriggerEnter, OnTriggerStay, OnTriggerExit;
		static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

		internal static Messages Of(MonoBehaviour mb)
		{
			if (mb.m_Messages != null) return mb.m_Messages;
			Type t = mb.GetType();
			Messages m;
			if (!cache.TryGetValue(t, out m)) {
				m = new Messages {
					Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"),
					Update = Find(t, "Update"), FixedUpdate = Find(t, "FixedUpdate"), LateUpdate = Find(t, "LateUpdate"),
					OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
					OnTriggerEnter = Find(t, "OnTriggerEnter", typeof(Collider)), OnTriggerStay = Find(t, "OnTriggerStay", typeof(Collider)),
					OnTriggerExit = Find(t, "OnTriggerExit", typeof(Collider)),
				};
				cache[t] = m;
			}
			return mb.m_Messages = m;
		}

		static MethodInfo Find(Type t, string name, params Type[] parameters)
		{
			for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType) {
				MethodInfo m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				if (m != null) return m;
			}
			return null;
		}
	}

	static class Engine
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<Collider> colliders = new List<Collider>();

		static int building;          // > 0 while a scene builder runs: Awake/OnEnable wait for it
		static bool loading;
		static string pendingScene;
		internal static bool inFrame;

		// simulated time
		internal static double time, realtime;
		internal static float deltaTime, unscaledDeltaTime, timeScale = 1f;
		internal static int frameCount;
		internal static bool inFixedUpdate;
		static double fixedAccum;
		internal const float fixedDeltaTime = 0.02f;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }
		internal static void Register(Collider c) { colliders.Add(c); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < objects.Count; i++) {
				GameObject go = objects[i];
				if (go.inScene) yield return go;
			}
		}

		// Active, in-scene, not destroyed: what FindObject(s)OfType sees.
		internal static IEnumerable<Object> SceneObjectsOfType(Type type)
		{
			foreach (GameObject go in SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				List<Component> cs = go.m_Components;
				for (int i = 0; i < cs.Count; i++)
					if (!cs[i].m_Destroyed && type.IsInstanceOfType(cs[i])) yield return cs[i];
			}
		}

		// ---- messages ----

		internal static void LogException(Exception e)
		{
			Debug.LogError(e == null ? "exception" : e.ToString());
		}

		static void Send(MonoBehaviour mb, MethodInfo m)
		{
			if (m == null) return;
			try {
				object r = m.Invoke(mb, null);
				// Any message method that returns an IEnumerator is started as a coroutine here,
				// Awake and Update included, whereas Unity runs only certain messages, such as
				// Start, as coroutines.
				var routine = r as IEnumerator;
				if (routine != null) Coroutines.Start(mb, routine);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
			}
		}

		// A trigger message goes to every script on the collider's object, enabled or not (as Unity does).
		internal static void SendTrigger(Collider target, Func<Messages, MethodInfo> which, Collider other)
		{
			foreach (Component c in target.m_GameObject.m_Components.ToArray()) {
				var mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				MethodInfo method = which(Messages.Of(mb));
				if (method == null) continue;
				try {
					// The return value is dropped. A trigger message written as a coroutine
					// therefore runs none of its body here, because an iterator method only runs
					// when it is enumerated. Unity instead starts such a message as a coroutine.
					method.Invoke(mb, new object[] { other });
				} catch (TargetInvocationException e) {
					LogException(e.InnerException);
				}
			}
		}

		// ---- activation ----

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (nowActive) Activate(go);
			else Deactivate(go);
		}

		// Awake (once) then OnEnable for each component of an object tree that is active in a scene.
		internal static void Activate(GameObject go)
		{
			if (go.m_Destroyed || !go.activeInHierarchy || go.isAsset) return;
			foreach (Component c in go.m_Components.ToArray())
				ActivateComponent(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_Active) Activate(child.m_GameObject);
		}

		internal static void ActivateComponent(Component c)
		{
			if (c.m_Destroyed) return;
			GameObject go = c.m_GameObject;
			if (!go.activeInHierarchy || go.isAsset) return;
			var mb = c as MonoBehaviour;
			if (mb == null) {
				if (building == 0) c.OnEngineActivated();
				return;
			}
			if (!mb.m_Awake) {
				if (building > 0) return;
				mb.m_Awake = true;
				Send(mb, Messages.Of(mb).Awake);
				if (mb.m_Destroyed) return;
			}
			Refresh(mb);
		}

		// OnEnable / OnDisable when a behaviour's enabled-and-active state changes.
		internal static void Refresh(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			bool want = mb.m_Awake && !mb.m_Destroyed && mb.enabled && go.activeInHierarchy && !go.isAsset;
			if (want == mb.m_Live) return;
			mb.m_Live = want;
			Send(mb, want ? Messages.Of(mb).OnEnable : Messages.Of(mb).OnDisable);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) {
				var mb = c as MonoBehaviour;
				if (mb == null) continue;
				Refresh(mb);
				Coroutines.StopAll(mb);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				Deactivate(child.m_GameObject);
		}

		// ---- destruction ----

		internal static void Destroy(Object obj)
		{
			if (obj == null || pendingDestroy.Contains(obj)) return;
			pendingDestroy.Add(obj);
		}

		internal static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			var go = obj as GameObject;
			if (go != null) {
				var tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray()) {
						var mb = c as MonoBehaviour;
						if (mb == null) continue;
						if (mb.m_Live) { mb.m_Live = false; Send(mb, Messages.Of(mb).OnDisable); }
						Coroutines.StopAll(mb);
					}
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray()) {
						var mb = c as MonoBehaviour;
						if (mb != null && mb.m_Awake && !mb.m_Destroyed) Send(mb, Messages.Of(mb).OnDestroy);
						c.m_Destroyed = true;
					}
				foreach (GameObject g in tree)
					g.m_Destroyed = true;
				go.m_Transform.SetParentRaw(null);
				return;
			}
			var comp = obj as Component;
			if (comp != null) {
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				var mb = comp as MonoBehaviour;
				if (mb != null) {
					if (mb.m_Live) { mb.m_Live = false; Send(mb, Messages.Of(mb).OnDisable); }
					Coroutines.StopAll(mb);
					if (mb.m_Awake && !mb.m_Destroyed) Send(mb, Messages.Of(mb).OnDestroy);
				}
				comp.m_Destroyed = true;
				if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
			var bundle = obj as AssetBundle;
			if (bundle != null) bundle.Unload(false);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				Collect(child.m_GameObject, into);
		}

		static void RunPendingDestroys()
		{
			while (pendingDestroy.Count > 0) {
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyImmediate(o);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.m_Destroyed);
			behaviours.RemoveAll(b => b.m_Destroyed);
			colliders.RemoveAll(c => c.m_Destroyed);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go == null) return;
			if (go.m_Transform.m_Parent != null) {
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_DontDestroy = true;
		}

		// ---- prefabs and assets ----

		internal static void MakePrefab(GameObject root)
		{
			root.m_IsPrefab = true;
			var tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_Components) {
					var mb = c as MonoBehaviour;
					if (mb == null) continue;
					mb.m_Live = false;
					Coroutines.StopAll(mb);
				}
		}

		internal static void RegisterAsset(string path, Object asset)
		{
			GameObject go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
			if (go != null && !go.isAsset) MakePrefab(go);
			assets[path] = asset;
		}

		// ---- scenes ----

		internal static void LoadScene(string name)
		{
			if (inFrame || loading) { pendingScene = name; return; }
			DoLoad(name);
			RunPendingScene();
		}

		static void RunPendingScene()
		{
			while (pendingScene != null) {
				string next = pendingScene;
				pendingScene = null;
				DoLoad(next);
			}
		}

		static void DoLoad(string name)
		{
			Action build;
			if (name == null || !scenes.TryGetValue(name, out build)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with Host.RegisterScene.");
				return;
			}
			loading = true;
			try {
				foreach (GameObject go in objects.ToArray())
					if (go.m_Transform.m_Parent == null && go.inScene && !go.m_DontDestroy) DestroyImmediate(go);
				Compact();
				Host.loadedScene = name;
				Print("[scene] " + name);
				building++;
				try {
					build();
				} finally {
					building--;
				}
				// the scene's objects wake up once it is built, as when Unity loads a scene file
				foreach (GameObject go in objects.ToArray())
					if (go.m_Transform.m_Parent == null) Activate(go);
			} finally {
				loading = false;
			}
		}

		internal static void Print(string line)
		{
			if (Host.printLog) Console.WriteLine(line);
		}

		// ---- the frame ----

		internal static void Frame()
		{
			if (inFrame) throw new InvalidOperationException("Host.Frame called during a frame");
			inFrame = true;
			try {
				WWW.WaitForRequests(Host.frameTime);
				frameCount++;
				unscaledDeltaTime = Host.frameTime;
				deltaTime = Host.frameTime * timeScale;
				time += deltaTime;
				realtime += Host.frameTime;

				RunStarts();

				fixedAccum += deltaTime;
				inFixedUpdate = true;
				try {
					while (fixedAccum >= fixedDeltaTime - 1e-6) {
						fixedAccum -= fixedDeltaTime;
						SendAll(m => m.FixedUpdate);
						Physics.Step();
					}
				} finally {
					inFixedUpdate = false;
				}
				SendAll(m => m.Update);
				Coroutines.RunFrame();
				foreach (Object a in new List<Object>(SceneObjectsOfType(typeof(Animator))))
					((Animator)a).Tick(((Animator)a).updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDeltaTime : deltaTime);
				SendAll(m => m.LateUpdate);
				RunPendingDestroys();
				Compact();
			} finally {
				inFrame = false;
			}
			RunPendingScene();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++) {
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray()) {
					if (mb.m_Started || !mb.m_Live || mb.m_Destroyed) continue;
					mb.m_Started = true;
					any = true;
					Send(mb, Messages.Of(mb).Start);
				}
				if (!any) return;
			}
		}

		static void SendAll(Func<Messages, MethodInfo> which)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.m_Started || !mb.m_Live || mb.m_Destroyed) continue;
				MethodInfo m = which(Messages.Of(mb));
				if (m != null) Send(mb, m);
			}
		}

		// ---- reset (tests) ----

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.m_Transform.m_Parent == null && !go.m_Destroyed) DestroyImmediate(go);
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			pendingDestroy.Clear();
			Coroutines.Clear();
			assets.Clear();
			Resources.ClearCache();
			WWW.AbortAll();
			PlayerPrefs.Forget();
			building = 0;
			loading = false;
			pendingScene = null;
			Host.loadedScene = null;
			time = realtime = fixedAccum = 0;
			deltaTime = unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
			Random.Reseed();
			Statics.Reset();
			Host.log.Clear();
			Host.openedURLs.Clear();
		}
	}
}
