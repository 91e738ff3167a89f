// Stand-in for the Android Native plug-in: AN_ProxyPool, calls to static Java methods. There is no Java side here: each
// call is recorded, and a call that returns answers what a test set with SetAnswer, else the type's default
// (false, null, 0), so no sign-in, licence or purchase reads as done.
using System.Collections.Generic;

public static class AN_ProxyPool
{
	public class Call
	{
		public string m_ClassName;
		public string m_MethodName;
		public object[] m_Args;
	}

	static List<Call> s_Calls = new List<Call>();
	static Dictionary<string, object> s_Answers = new Dictionary<string, object>();

	public static List<Call> Calls
	{
		get { return s_Calls; }
	}

	public static void SetAnswer(string className, string methodName, object value)
	{
		s_Answers[className + "." + methodName] = value;
	}

	public static void CallStatic(string className, string methodName, params object[] args)
	{
		s_Calls.Add(new Call { m_ClassName = className, m_MethodName = methodName, m_Args = args });
	}

	public static T CallStatic<T>(string className, string methodName, params object[] args)
	{
		CallStatic(className, methodName, args);
		object answer;
		if (s_Answers.TryGetValue(className + "." + methodName, out answer) && answer is T)
			return (T)answer;
		return default(T);
	}
}
