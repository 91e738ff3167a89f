/*
 * Wraps static calls to one Android Java activity class. Each public method passes a fixed Java
 * method name and its arguments to AN_ProxyPool.CallStatic, through either the void helper or the
 * typed helper that returns a value. The Java names are plain strings and must match the Java side
 * exactly, because nothing here checks them at compile time. OneSDK_StoreManager uses LoadStore
 * and GetLoginType.
 */
using UnityEngine;

public class OneSDK_FiveXignCodeActivityProxy {

	/// <summary>
	/// Every call in this class targets this Java class, so changing it redirects them all.
	/// </summary>
	private const string CLASS_NAME = "com.torvotia.fk.TorvotiaPlayerActivity";

	private static void CallActivityFunction (string methodName, params object[] args) 
	{
		// Arguments are forwarded as an object array in declaration order, so their count, order
		// and types must match the Java method's signature.
		AN_ProxyPool.CallStatic(CLASS_NAME, methodName, args);
	}
	
	private static ReturnType CallActivityFunction<ReturnType> (string methodName, params object[] args) {
		// Used below only with bool and string as the return type.
		return AN_ProxyPool.CallStatic<ReturnType>(CLASS_NAME, methodName, args);
	}

	// Interface
	public static void InitSDK()
	{
		CallActivityFunction ("InitSDK");
	}
	
	public static void LoginSDK()
	{
		CallActivityFunction ("LoginSDK");
	}

	public static void LogoutSDK()
	{
		CallActivityFunction ("LogoutSDK");
	}
	
	public static void CreateRoleUserinfo(string new_role_id,
	                               string new_role_name,
	                               int gameZoneId,
	                               string zone_name,
	                               string roleLevel,
	                               string VIPLevel)
	{
		// Argument order is role id, role name, zone id, zone name, role level, VIP level;
		// EnterServerUserinfo sends the same sequence.
		CallActivityFunction ("CreateRoleUserinfo", new_role_id, new_role_name, gameZoneId, zone_name, roleLevel, VIPLevel);
	}
	
	public static void EnterServerUserinfo(string role_id,
	                                string role_name,
	                                int gameZoneId,
	                                string zone_name,
	                                string roleLevel,
	                                string VIPLevel)
	{
		CallActivityFunction ("EnterServerUserinfo", role_id, role_name, gameZoneId, zone_name, roleLevel, VIPLevel);
	}

	public static void PaySDK(int price, 
	                          int roldID, 
	                          string productID, 
	                          int serverId,
	                          string productName,
	                          string productDesc, 
	                          string payload)
	{
		// The Java method name here is lowercase "paySDK", unlike the C# name, and the seven
		// arguments go in the listed order.
		CallActivityFunction ("paySDK", price, roldID, productID, serverId, productName, productDesc, payload);
	}
	
	public static void Event(string eventName)
	{
		CallActivityFunction ("Event", eventName);
	}

	// Android 專用
	public static void LoadStore(string productIDs)
	{
		// Takes all product ids as one comma-joined string, which OneSDK_StoreManager.LoadStore
		// builds.
		CallActivityFunction ("LoadStore", productIDs);
	}

	// Android 專用
	public static void FbShareLink()
	{
		CallActivityFunction ("FbShareLink");
	}

	public static void ExitGame() 
	{
		CallActivityFunction ("ExitGame");
	}
	
	public static void ShowUserIfo() 
	{
		CallActivityFunction ("ShowUserIfo");
	}

	public static bool onesdkIsHasLogin()
	{
		return CallActivityFunction<bool> ("onesdkIsHasLogin");
	}
	
	public static bool IsLogin()
	{
		return CallActivityFunction<bool> ("IsLogin");
	}
	
	public static string GetAccount()
	{
		return CallActivityFunction<string> ("GetAccount");
	}
	
	public static string GetPlayid()
	{
		return CallActivityFunction<string> ("GetPlayid");
	}
	
	public static string GetRoleid()
	{
		return CallActivityFunction<string> ("GetRoleid");
	}
	
	public static string GetGameToken()
	{
		return CallActivityFunction<string> ("GetGameToken");
	}
	
	public static string GetUsername()
	{
		return CallActivityFunction<string> ("GetUsername");
	}

	public static string GetLoginType()
	{
		string strType = string.Empty;
		// The empty initial value is always overwritten; OneSDK_StoreManager.IsGuestLogin compares
		// this result with "ge".
		strType = CallActivityFunction<string> ("GetLoginType");
		return strType;
	}

	public static string GetADData_ad_id()
	{
		return CallActivityFunction<string> ("GetADData_ad_id");
	}
	
	public static string GetADData_source()
	{
		return CallActivityFunction<string> ("GetADData_source");
	}
	
	public static string GetADData_platform()
	{
		return CallActivityFunction<string> ("GetADData_platform");
	}
	
	public static string GetADData_channel()
	{
		return CallActivityFunction<string> ("GetADData_channel");
	}
	
	public static string GetADData_area()
	{
		return CallActivityFunction<string> ("GetADData_area");
	}
	
	public static string GetADData_code()
	{
		return CallActivityFunction<string> ("GetADData_code");
	}
	
	public static string GetADData_os()
	{
		return CallActivityFunction<string> ("GetADData_os");
	}
}
