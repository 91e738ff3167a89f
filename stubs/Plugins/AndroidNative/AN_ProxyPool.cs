// Stand-in for the Android Native plug-in: AN_ProxyPool, calls to static Java methods. There is no Java side here: a call
// that returns answers the type's default (false, null, 0), so no licence or purchase reads as done. The activity's sign-in SDK is a stand-in too: its login
// and logout answer at once with this machine's local account, sent to the game's receiver object as the native side
// sends its callbacks (UnitySendMessage).
using System;
using UnityEngine;

public static class AN_ProxyPool
{
	public static void CallStatic(string className, string methodName, params object[] args)
	{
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
		return default(T);
	}
}
