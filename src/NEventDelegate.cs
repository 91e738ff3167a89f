using System.Reflection;
using UnityEngine;

/// <summary>
/// A callback kept by dialogs and buttons: a method of a component called by name, or a delegate.
/// The method runs on Execute; a component destroyed since is skipped.
/// </summary>
public class NEventDelegate
{
	public delegate void Callback();

	MonoBehaviour m_Target;
	string m_MethodName;
	Callback m_Callback;

	public NEventDelegate()
	{
	}

	public NEventDelegate(Callback call)
	{
		Set(call);
	}

	public NEventDelegate(MonoBehaviour target, string methodName)
	{
		Set(target, methodName);
	}

	public void Set(Callback call)
	{
		Clear();
		m_Callback = call;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		m_Target = target;
		m_MethodName = methodName;
	}

	public void Clear()
	{
		m_Target = null;
		m_MethodName = null;
		m_Callback = null;
	}

	/// <summary>
	/// Calls the callback; true when something was called. A named method may be private and takes
	/// no parameters.
	/// </summary>
	public bool Execute()
	{
		if (m_Callback != null)
		{
			m_Callback();
			return true;
		}

		if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
			return false;

		MethodInfo method = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null)
		{
			Debug.LogError(string.Format("NEventDelegate: {0} has no method {1}", m_Target.GetType().Name, m_MethodName));
			return false;
		}

		method.Invoke(m_Target, null);
		return true;
	}
}
