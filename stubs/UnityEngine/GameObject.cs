// Stand-in for the Unity engine's GameObject (plain: keeps name, tag, layer, active state and its
// components; messages go out through the stand-in's frame loop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps an object's components, active flag, tag and layer, and registers itself and each
	/// attached behaviour and collider with Engine. Lookups walk the Transform parent and child
	/// links.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal Transform m_Transform;
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal string m_Tag = "Untagged";
		internal int m_Layer;
		internal bool m_IsPrefab;     // set by Host.MakePrefab on the top of a prefab's tree
		internal bool m_DontDestroy;  // set on a root by DontDestroyOnLoad

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			m_Transform = rect ? new RectTransform() : new Transform();
			Attach(m_Transform);
			Engine.Register(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			var mb = c as MonoBehaviour;
			if (mb != null) Engine.Register(mb);
			if (c is Collider) Engine.Register((Collider)c);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_Active) return false;
				return true;
			}
		}

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error otherwise.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		/// <summary>
		/// Any string is kept here; Unity throws when the tag is not defined in its tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }

		internal GameObject root {
			get {
				Transform t = m_Transform;
				while (t.m_Parent != null) t = t.m_Parent;
				return t.m_GameObject;
			}
		}
		internal bool isAsset {
			get {
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (t.m_GameObject.m_IsPrefab) return true;
				return false;
			}
		}
		internal bool inScene { get { return !m_Destroyed && !isAsset; } }

		public void SetActive(bool value)
		{
			// A destroyed object ignores the call here, where Unity would throw on the destroyed
			// object.
			if (m_Active == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_Active = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed || componentType == null) return null;
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) {
					ReplaceTransform(new RectTransform());
					return m_Transform;
				}
				return null;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }) {
					if (req == null || req.IsAbstract || req == typeof(Collider) || req == typeof(Renderer)) continue;
					if (GetComponentOfType(req) == null) AddComponent(req);
				}
			}
			var c = (Component)Activator.CreateInstance(componentType, true);
			Cloner.InitSerialized(c, 0);
			Attach(c);
			Engine.ActivateComponent(c);
			return c;
		}

		// Unity turns the Transform into a RectTransform when a UI component needs one.
		void ReplaceTransform(Transform nt)
		{
			Transform old = m_Transform;
			nt.m_LocalPosition = old.m_LocalPosition;
			nt.m_LocalRotation = old.m_LocalRotation;
			nt.m_LocalScale = old.m_LocalScale;
			nt.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
			foreach (Transform child in old.m_Children) {
				child.m_Parent = nt;
				nt.m_Children.Add(child);
			}
			old.m_Children.Clear();
			nt.m_GameObject = this;
			m_Components[m_Components.IndexOf(old)] = nt;
			m_Transform = nt;
			old.m_Destroyed = true;
		}

		internal Component GetComponentOfType(Type t)
		{
			foreach (Component c in m_Components)
				if (t.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		internal void CollectComponents<T>(List<T> into)
		{
			foreach (Component c in m_Components)
				if (c is T) into.Add((T)(object)c);
		}

		// Depth first, self included; only active objects unless includeInactive.
		internal void CollectInChildren<T>(List<T> into, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			Walk(this, into, includeInactive, firstOnly);
		}

		static bool Walk<T>(GameObject go, List<T> into, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !go.m_Active) return false;
			foreach (Component c in go.m_Components) {
				if (c is T) {
					into.Add((T)(object)c);
					if (firstOnly) return true;
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
				if (Walk(child.m_GameObject, into, includeInactive, firstOnly)) return true;
			return false;
		}

		public T GetComponentInChildren<T>()
		{
			var list = new List<T>(1);
			CollectInChildren(list, false, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive, false);
			return list.ToArray();
		}

		// Self, then the parents; only active objects.
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent) {
				GameObject go = t.m_GameObject;
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		// Active scene objects only; "a/b" walks the hierarchy, "/a" means a root.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			string last = parts[parts.Length - 1];
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.name != last || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= (rooted ? 1 : 0); i--) {
					t = t.m_Parent;
					if (t == null || t.m_GameObject.name != parts[i]) { ok = false; break; }
				}
				if (ok && rooted && t.m_Parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
