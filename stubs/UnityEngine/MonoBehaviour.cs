// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions (plain: coroutines
// are stepped by Host.Frame; WaitForSeconds counts the simulated, scaled time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// engine bookkeeping (never serialized)
		internal bool m_Awake;      // Awake has been called
		internal bool m_Live;       // OnEnable called and OnDisable not since
		internal bool m_Started;    // Start has been called
		internal Messages m_Messages;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

		// Finds the coroutine method by name (any access level); it may take the value as its one parameter.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != methodName || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					IEnumerator routine;
					try {
						routine = (IEnumerator)m.Invoke(this, ps.Length == 0 ? null : new object[] { value });
					} catch (TargetInvocationException e) {
						Engine.LogException(e.InnerException);
						return null;
					}
					return Coroutines.Start(this, routine);
				}
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal int m_Wait;                 // one of Coroutines.*
		internal int m_Frame;                // frame of the last yield
		internal double m_Until;             // WaitForSeconds: scaled time to resume at
		internal CustomYieldInstruction m_Custom;
		internal Coroutine m_Waiter;         // the coroutine that yielded this one

		internal Coroutine() { }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	static class Coroutines
	{
		const int NextFrame = 0, Seconds = 1, Child = 2, Custom = 3;
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (owner == null || !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "null" : owner.name) + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			running.Add(co);
			Step(co);
			return co;
		}

		// Runs the routine to its next yield and records what it waits for.
		static void Step(Coroutine co)
		{
			while (!co.m_Done) {
				bool more;
				try {
					more = co.m_Routine.MoveNext();
				} catch (Exception e) {
					Engine.LogException(e);
					more = false;
				}
				if (co.m_Done) return;
				if (!more) { Finish(co); return; }
				object y = co.m_Routine.Current;
				co.m_Frame = Time.frameCount;
				if (y is WaitForSeconds) {
					co.m_Wait = Seconds;
					co.m_Until = Engine.time + ((WaitForSeconds)y).m_Seconds;
					return;
				}
				if (y is Coroutine) {
					var child = (Coroutine)y;
					if (child.m_Done) continue;
					child.m_Waiter = co;
					co.m_Wait = Child;
					return;
				}
				if (y is CustomYieldInstruction) {
					var cy = (CustomYieldInstruction)y;
					if (!cy.keepWaiting) continue;
					co.m_Custom = cy;
					co.m_Wait = Custom;
					return;
				}
				if (y is IEnumerator) {
					Coroutine child = Start(co.m_Owner, (IEnumerator)y);
					if (child == null || child.m_Done) continue;
					child.m_Waiter = co;
					co.m_Wait = Child;
					return;
				}
				co.m_Wait = NextFrame;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			Coroutine waiter = co.m_Waiter;
			co.m_Waiter = null;
			if (waiter != null && !waiter.m_Done)
				Step(waiter);
		}

		internal static void Stop(Coroutine co)
		{
			co.m_Done = true;
			co.m_Waiter = null;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running)
				if (co.m_Owner == (object)owner) Stop(co);
		}

		// The coroutine step of a frame.
		internal static void RunFrame()
		{
			foreach (Coroutine co in running.ToArray()) {
				if (co.m_Done) continue;
				MonoBehaviour owner = co.m_Owner;
				if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy) { Stop(co); continue; }
				if (co.m_Frame >= Time.frameCount) continue;
				bool ready;
				switch (co.m_Wait) {
				case Seconds: ready = Engine.time >= co.m_Until - 1e-5; break;
				case Custom:
					try {
						ready = !co.m_Custom.keepWaiting;
					} catch (Exception e) {
						Engine.LogException(e);
						ready = true;
					}
					break;
				case Child: ready = false; break;
				default: ready = true; break;
				}
				if (ready) Step(co);
			}
			running.RemoveAll(c => c.m_Done);
		}

		internal static void Clear()
		{
			foreach (Coroutine co in running) Stop(co);
			running.Clear();
		}
	}
}
