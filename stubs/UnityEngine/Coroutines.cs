// Stand-in for the Unity engine API: coroutines, yield instructions and MonoBehaviour.Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_WaitUntil;
		public WaitForSecondsRealtime(float time) { waitTime = time; m_WaitUntil = Time.realtimeSinceStartup + time; }
		public float waitTime { get; set; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_WaitUntil; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_WaitFrame;
		internal float m_WaitUntil;
		internal bool m_Done;
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Step(co);
			return co;
		}
		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (co.m_Owner == (object)owner && !co.m_Done && match(co)) Finish(co);
		}
		internal static void StopAll(MonoBehaviour owner) { Stop(owner, co => true); }
		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			s_Running.Remove(co);
		}

		// Runs the routine until its next wait.
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { Finish(co); return; }
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); return; }
				if (co.m_Done) return;
				if (!moved) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_WaitFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
			if (w is CustomYieldInstruction c) return !c.keepWaiting;
			if (w is AsyncOperation op) return op.isDone;
			if (w is Coroutine other) return other.m_Done;
			// WaitForFixedUpdate falls through to here along with any unrecognised yield value, so
			// it resumes on a later frame. Unity resumes WaitForFixedUpdate after the next
			// FixedUpdate.
			return Time.frameCount > co.m_WaitFrame;
		}

		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done) continue;
				MonoBehaviour owner = co.m_Owner;
				if (!Object.IsAlive(owner)) { Finish(co); continue; }
				// In this stub, a coroutine whose GameObject is inactive is only paused and
				// carries on once the object is active again. Unity stops coroutines when the
				// GameObject is deactivated.
				if (!owner.m_GameObject.activeInHierarchy) continue;
				if (Ready(co, endOfFrame)) Step(co);
			}
		}
	}

	internal static class Invokes
	{
		sealed class Entry { public MonoBehaviour Owner; public string Method; public float Due; public float Repeat; }
		static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Add(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_Entries.Add(new Entry { Owner = mb, Method = method, Due = Time.time + time, Repeat = repeat });
		}
		internal static void Cancel(MonoBehaviour mb, string method)
		{
			s_Entries.RemoveAll(e => e.Owner == (object)mb && (method == null || e.Method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return s_Entries.Exists(e => e.Owner == (object)mb && (method == null || e.Method == method));
		}
		internal static void Run()
		{
			foreach (Entry e in s_Entries.ToArray())
			{
				if (!s_Entries.Contains(e) || Time.time < e.Due) continue;
				if (!Object.IsAlive(e.Owner)) { s_Entries.Remove(e); continue; }
				if (e.Repeat > 0f) e.Due += e.Repeat;
				else s_Entries.Remove(e);
				if (!e.Owner.m_GameObject.activeInHierarchy) continue;
				var m = Engine.FindMethod(e.Owner.GetType(), e.Method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called."); continue; }
				object r = Engine.Call(e.Owner, m, null);
				if (r is IEnumerator routine) Engine.StartCoroutine(e.Owner, routine, e.Method);
			}
		}
	}
}
