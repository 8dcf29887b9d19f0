// Stand-in for the Unity engine's UnityEvent (plain: a list of listeners invoked in order).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// runtime listeners: not serialized
		readonly List<Delegate> m_Calls = new List<Delegate>();

		internal void Add(Delegate d) { if (d != null) m_Calls.Add(d); }
		internal void Remove(Delegate d) { m_Calls.Remove(d); }
		internal Delegate[] Calls() { return m_Calls.ToArray(); }

		// Instantiate: a listener that is a named method of a UnityEngine.Object (what the inspector
		// stores as a persistent call) goes with the copy, pointed at the copied object when it is
		// in the copied tree. Lambdas and other runtime listeners are not copied.
		internal void CopyPersistentCalls(UnityEventBase src, Dictionary<Object, Object> map)
		{
			foreach (Delegate d in src.m_Calls) {
				var target = d.Target as Object;
				if (target == null || d.Method.Name.IndexOf('<') >= 0) continue;
				Object mapped;
				if (map.TryGetValue(target, out mapped))
					m_Calls.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
				else
					m_Calls.Add(d);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent() { }

		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (Delegate d in Calls()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public UnityEvent() { }

		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
