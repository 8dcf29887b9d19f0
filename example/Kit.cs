// The host's scene kit: makes objects the way a scene or prefab file would hold them. Each serialized
// field left unset that holds a GameObject, a Transform or a component gets a child object of its own
// (named after the field), as the scenes the game was made with have; prefab fields get prefabs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Kit
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static readonly Dictionary<Type, GameObject> prefabs = new Dictionary<Type, GameObject>();
	// Scene objects that fields of their type point at, instead of getting a child of their own.
	static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();

	public static T Share<T>(T c) where T : Component { shared[typeof(T)] = c; return c; }
	public static void BeginScene() { shared.Clear(); }

	// Concrete components for the abstract field types the game declares.
	static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type> {
		{ typeof(Graphic), typeof(Image) }, { typeof(MaskableGraphic), typeof(Image) },
		{ typeof(Selectable), typeof(Button) }, { typeof(Behaviour), typeof(Animator) },
		{ typeof(Collider), typeof(CapsuleCollider) }, { typeof(Renderer), typeof(MeshRenderer) },
	};

	// A new object under parent holding T (and the given extra components), its fields filled.
	public static T Make<T>(string name, Transform parent = null, params Type[] more) where T : Component
	{
		GameObject go = Object(name, parent);
		foreach (Type t in more) Fill(go.AddComponent(t), 0);
		T c = go.GetComponent<T>();
		if (c == null) Fill(c = go.AddComponent<T>(), 0);
		return c;
	}

	public static GameObject Object(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// One prefab (an asset tree) per component type, made the first time it is asked for.
	public static T Prefab<T>() where T : Component { return Prefab(typeof(T)).GetComponent<T>(); }

	public static GameObject Prefab(Type type)
	{
		GameObject go;
		if (prefabs.TryGetValue(type, out go) && go != null) return go;
		go = new GameObject(type.Name);
		go.AddComponent<RectTransform>();
		Host.MakePrefab(go);
		prefabs[type] = go;
		Fill(go.AddComponent(type), 0);
		return go;
	}

	// A prefab holding no component of the game's own (a plain panel).
	public static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		Host.MakePrefab(go);
		return go;
	}

	// Gives each unset serialized object field of c a child object (or a prefab, for prefab fields).
	public static void Fill(Component c, int depth)
	{
		if (c == null || depth > 4) return;
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly)) {
				if (!Serialized(f) || !IsNull(f.GetValue(c))) continue;
				object value = Child(c, f.FieldType, f.Name, depth);
				if (value != null) f.SetValue(c, value);
			}
		}
		ScrollRect sr = c as ScrollRect;
		if (sr != null && sr.content == null) sr.content = (RectTransform)Object("content", sr.transform).transform;
	}

	static object Child(Component owner, Type type, string name, int depth)
	{
		bool prefab = name.StartsWith("prefab", StringComparison.OrdinalIgnoreCase);
		if (type == typeof(GameObject))
			return prefab ? null : Object(name, owner.transform);
		if (type == typeof(Transform) || type == typeof(RectTransform))
			return Object(name, owner.transform).transform;
		if (!typeof(Component).IsAssignableFrom(type)) return null;
		Type made;
		if (type.IsAbstract && !concrete.TryGetValue(type, out made)) return null;
		made = type.IsAbstract ? concrete[type] : type;
		Component s;
		if (!prefab && shared.TryGetValue(made, out s) && s != null) return s;
		if (prefab && typeof(MonoBehaviour).IsAssignableFrom(made)) return Find(Prefab(made), made);
		GameObject go = Object(name, owner.transform);
		Component c = Find(go, made) ?? go.AddComponent(made);
		Fill(c, depth + 1);
		return c;
	}

	public static Component Find(GameObject go, Type type)
	{
		return Array.Find(go.transform.GetComponents<Component>(), x => type.IsInstanceOfType(x));
	}

	static bool Serialized(FieldInfo f)
	{
		if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector))) return false;
		return f.IsPublic || f.IsDefined(typeof(SerializeField));
	}

	static bool IsNull(object v)
	{
		UnityEngine.Object o = v as UnityEngine.Object;
		return v == null || (o != null && o == null);
	}

	// An input field drawing what is typed in text (its textComponent, a child of it as in Unity's).
	public static void Input(InputField input, Text text)
	{
		text.transform.SetParent(input.transform, false);
		input.textComponent = text;
	}

	// Sets a serialized field by name, private ones included (what the scene file would hold).
	public static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	public static object Get(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
