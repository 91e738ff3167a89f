// Stand-in for the Android Native plug-in: AN_ProxyPool, calls to static Java methods. There is no Java side here: each
// call is recorded, and a call that returns answers what a test set with SetAnswer, else the type's default
// (false, null, 0), so no licence or purchase reads as done. The activity's sign-in SDK is a stand-in too: its login
// and logout answer at once with this machine's local account, sent to the game's receiver object as the native side
// sends its callbacks (UnitySendMessage).
using System;
using System.Collections.Generic;
using UnityEngine;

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
		if (methodName == "LoginSDK")
			UnitySendMessage("onLoginSucceed", "local-" + Environment.UserName + "|" + Guid.NewGuid().ToString("N"));
		else if (methodName == "LogoutSDK")
			UnitySendMessage("onLogoutSucceed", null);
	}

	static void UnitySendMessage(string method, string arg)
	{
		GameObject receiver = GameObject.Find("OneSDK_RalletixManager");
		if (receiver != null)
			receiver.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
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
