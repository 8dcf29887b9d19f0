// Stand-in for the Unity engine's Object (plain: a destroyed object equals null; Destroy, Find and
// Instantiate work on the stand-in's object registry; Instantiate copies serialized state the Unity way).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050 // [Serializable]/[NonSerialized] are read as Unity reads them

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		// Unity's null check: a destroyed object compares equal to null.
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null, bn = (object)b == null;
			if (an && bn) return true;
			if (an) return b.m_Destroyed;
			if (bn) return a.m_Destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.SceneObjectsOfType(type))
				return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (Object o in Engine.SceneObjectsOfType(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	// Instantiate and Unity's serialization rules (which fields are serialized, how they are copied).
	static class Cloner
	{
		/// <summary>
		/// Nested [Serializable] objects at this depth or deeper are not copied and come back null.
		/// This is a shallower limit than Unity's serializer, which goes to a depth of 10.
		/// </summary>
		const int MaxDepth = 7;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Assembly core = typeof(object).Assembly;

		internal static Object Instantiate(Object original, Transform parent)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null) {
				// an asset (material, sprite, ...): a shallow copy
				Object copy = original.ShallowCopy();
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(srcGo, null, map);
			foreach (var pair in map) {
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
			}
			root.name = srcGo.name + "(Clone)";
			if (parent != null)
				root.transform.SetParentRaw(parent);
			Engine.Activate(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.m_Tag = src.m_Tag;
			go.m_Layer = src.m_Layer;
			go.m_Active = src.m_Active;
			Transform st = src.transform, t = go.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null)
				t.SetParentRaw(parent);
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components) {
				if (c is Transform || c.m_Destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.m_Children)
				CopyTree(child.gameObject, t, map);
			return go;
		}

		// Unity serializes public fields and [SerializeField] fields (not [NonSerialized], static,
		// readonly or const) whose type it can store.
		internal static FieldInfo[] SerializedFields(Type t)
		{
			lock (fieldCache) {
				FieldInfo[] result;
				if (fieldCache.TryGetValue(t, out result)) return result;
				var list = new List<FieldInfo>();
				for (Type k = t; k != null && k != typeof(object) && k != typeof(Object); k = k.BaseType) {
					foreach (FieldInfo f in k.GetFields(Fields)) {
						if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
						if (!IsSerializable(f.FieldType, true)) continue;
						list.Add(f);
					}
				}
				result = list.ToArray();
				fieldCache[t] = result;
				return result;
			}
		}

		static bool IsPlain(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string); }

		static bool IsSerializable(Type t, bool allowContainer)
		{
			if (IsPlain(t)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray)
				return allowContainer && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowContainer && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType)
				return t.Assembly == engine || (t.Assembly != core && (t.Attributes & TypeAttributes.Serializable) != 0);
			return IsCustomClass(t);
		}

		static bool IsCustomClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.Assembly != core
				&& (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(object src, object dst, Type t, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(t))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null string, array, list or [Serializable] object in a serialized field stays null
			// in the clone. Unity's serializer instead puts an empty string, array or list, or a
			// new object, in its place.
			if (v == null) return null;
			var uo = v as Object;
			if (uo != null) {
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = v.GetType();
			if (IsPlain(t)) return v;
			if (t.IsArray) {
				var a = (Array)v;
				Type et = t.GetElementType();
				Array copy = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), et, map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)v;
				var copy = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object e in l)
					copy.Add(CopyValue(e, et, map, depth));
				return copy;
			}
			if (t.IsValueType && t.Assembly == engine) return v;
			if (depth >= MaxDepth) return null;
			// a [Serializable] class or struct: Unity stores it by the field's declared type
			Type make = IsCustomClass(declared) || (declared.IsValueType && declared == t) ? declared : t;
			object copyObj = New(make);
			CopyFields(v, copyObj, make, map, depth + 1);
			var ev = copyObj as UnityEventBase;
			if (ev != null)
				ev.CopyPersistentCalls((UnityEventBase)v, map);
			return copyObj;
		}

		static object New(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// What Unity's serializer gives a new component: no null strings, arrays, lists or
		// [Serializable] objects in serialized fields.
		internal static void InitSerialized(object obj, int depth)
		{
			foreach (FieldInfo f in SerializedFields(obj.GetType())) {
				Type ft = f.FieldType;
				if (ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || f.GetValue(obj) != null) continue;
				if (ft == typeof(string))
					f.SetValue(obj, "");
				else if (ft.IsArray)
					f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType)
					f.SetValue(obj, Activator.CreateInstance(ft));
				else if (depth < MaxDepth) {
					object inner = New(ft);
					InitSerialized(inner, depth + 1);
					f.SetValue(obj, inner);
				}
			}
		}
	}
}
