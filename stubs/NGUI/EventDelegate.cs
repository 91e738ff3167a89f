// Stand-in for NGUI: EventDelegate, a callback kept by widgets (a delegate, or a method name on a target behaviour).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[System.NonSerialized] Callback mCachedCallback;
	[System.NonSerialized] MethodInfo mMethod;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		Set(call);
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		Set(target, methodName);
	}

	// An argument of the method, as the prefab wires it: the named field of obj, or obj itself.
	[System.Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		// For the copy of a prefab, which copies the parameters with the delegate.
		public Parameter() { }

		public Parameter(UnityEngine.Object obj, string field)
		{
			this.obj = obj;
			this.field = field;
		}

		public object value
		{
			get { return string.IsNullOrEmpty(this.field) || obj == null ? obj : obj.GetType().GetField(this.field).GetValue(obj); }
		}
	}

	// The method's arguments, one per parameter of the method.
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null && mTarget != null && FindMethod(mTarget.GetType(), mMethodName) is MethodInfo m)
				mParameters = new Parameter[m.GetParameters().Length];
			return mParameters;
		}
	}

	public void Set(Callback call)
	{
		Clear();
		mCachedCallback = call;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mParameters = null;
		mCachedCallback = null;
		mMethod = null;
	}

	// Runs the callback; false when there is nothing to run or the target is gone.
	public bool Execute()
	{
		if (mCachedCallback != null)
		{
			if (mCachedCallback.Target is UnityEngine.Object o && o == null) return false;
			mCachedCallback();
			return true;
		}

		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;

		if (mMethod == null) mMethod = FindMethod(mTarget.GetType(), mMethodName);
		if (mMethod == null)
		{
			Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
			return false;
		}

		ParameterInfo[] pars = mMethod.GetParameters();
		object[] args = null;
		if (pars.Length > 0)
		{
			args = new object[pars.Length];
			for (int i = 0; i < pars.Length; ++i)
				args[i] = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].value
					: pars[i].HasDefaultValue ? pars[i].DefaultValue : null;
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e) when (e.InnerException != null)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo best = null;
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != name) continue;
				if (best == null || m.GetParameters().Length < best.GetParameters().Length) best = m;
			}
			if (best != null) return best;
		}
		return null;
	}

	// ---- lists ----

	// Runs every entry of the list; a copy is walked so a callback may change the list.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			if (copy[i] != null) copy[i].Execute();
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCachedCallback == callback) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		if (!list.Contains(ev)) list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].mCachedCallback == callback)
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		return list != null && list.Remove(ev);
	}
}
