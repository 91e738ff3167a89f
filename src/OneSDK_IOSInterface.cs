/*
 * Creates a persistent GameObject that holds this component and receives single-string callbacks.
 * The handlers split pipe-delimited data, raise the static login and logout events, start session
 * coroutines for purchases and player visits, or store ad data. The static SDK entry points here
 * return false or empty strings or do nothing, while the ad-data getters are instance methods that
 * read fields filled by SetADData.
 */
using UnityEngine;

public class OneSDK_IOSInterface : MonoBehaviour 
{
	/// <summary>
	/// Starting with empty delegates lets the handlers invoke these events without a null check
	/// when no one subscribes.
	/// </summary>
	public static event System.Action<string, string> Action_LoginSuccess = delegate {};
	public static event System.Action Action_LoginFailed = delegate {};
	public static event System.Action Action_LogoutSucceed = delegate {};


	private string m_ADData_Area;
	private string m_ADData_Code;
	private string m_ADData_Platform;
	private string m_ADData_Source;
	private string m_ADData_Channel;
	private string m_ADData_Adid;
	private string m_ADData_Os;

	public static void Init()
	{
		GameObject go = new GameObject ("OneSDK_IOSInterface");
		go.AddComponent<OneSDK_IOSInterface> ();
		// Keeps the receiver alive across scene loads.
		GameObject.DontDestroyOnLoad (go);
	}

	public static void OneSDK_Login()
	{
		
	}
	
	public static void OneSDK_Logout()
	{
		
	}
	
	public static void OneSDK_UserCenter()
	{

	}
	
	public static void OneSDK_AppBBS()
	{
		
	}
	
	public static void OneSDK_ChangeAccount()
	{
		
	}

	/// <summary>
	/// Currently reports logged out and returns empty strings for all the RALLETIX_Get methods.
	/// </summary>
	public static bool RALLETIX_IsLogin()
	{
		return false;
	}
	
	public static string RALLETIX_GetGameUserName()
	{
		string strName = string.Empty;
		return strName;
	}
	
	public static string RALLETIX_GetPlayerId()
	{
		string strPlayerId = string.Empty;
		return strPlayerId ;
	}

	public static string RALLETIX_GetUserId()
	{
		string strUserId = string.Empty;
		return strUserId;
	}
	
	public static string RALLETIX_GetGameToken()
	{
		string strToken = string.Empty;
		return strToken;
	}

	public static string RALLETIX_GetLoginType()
	{
		string strType = string.Empty;
		return strType;
	}

	public static void RALLETIX_LoginSuccess(string roleID, string nameOfRole, string serverID, string serverName,
	                                       string roleLevel, string VIPLevel)
	{

	}

	public static void RALLETIX_Event(string eventName)
	{

	}
	
	public static void RALLETIX_OneSDK_Pay(string productPrice, string productID, string serverId, 
	                                     string productName, string extInfo)
	{

	}

	public static void RALLETIX_FbShareLink()
	{

	}
	
	public static void IOS_OneSDK_ShowAnnouncement()
	{
		
	}

	public static void GetADData()
	{
		
	}


	void LoginSuccess(string data)
	{
		Debug.Log ("OneSDK_IOSInterface[LoginSuccess]");
		
		// Expects "userID|token"; if the data has fewer than two fields, the index access throws
		// before the event fires.
		string[] temp = data.Split ('|');
		string userID = temp [0];
		string token = temp [1];

		Debug.Log ("userid : " + userID);
		Action_LoginSuccess (userID, token);
	}

	void LoginFailed(string data)
	{
		Debug.Log ("OneSDK_IOSInterface[LoginFailed]");

		string[] temp = data.Split ('|');
		string userID = temp [0];
		// The token is parsed but not used; Action_LoginFailed carries no arguments.
		string token = temp [1];
		
		Debug.Log ("userid : " + userID);
		Action_LoginFailed ();
	}

	void LogoutSucceed()
	{
		Debug.Log ("OneSDK_RalletixManager[onLogoutSucceed]");
		Action_LogoutSucceed ();
	}

	void PaySuccess(string commonOrderId)
	{
		// A null or empty order id is ignored. Otherwise a no-touch popup blocks input, and the
		// session coroutine checks the purchase, with 3f passed as its wait time.
		if (!string.IsNullOrEmpty (commonOrderId))
		{
			if(NSession.sm_Session != null)
			{
				NPopupNoTouchBox.OpenPopupNoTouchBox(true);
				NSession.sm_Session.StartCoroutine(
					NSession.sm_Session.Process_ShopRequestPurchaseCheckWaitTime(commonOrderId, 3f, false));
			}
		}
	}
	
	void PayFailed(string data)
	{
		// The blocking popup is closed before the error message opens, so the message box can
		// receive input.
		NPopupNoTouchBox.ClosePopupNoTouchBox();

		Debug.Log ("OneSDK_IOSInterface[PayFailed]");
		string[] temp = data.Split ('|');
		string message = temp [0];
		string commonOrderId = temp [1];
		// Expects "message|orderId"; both parts are shown to the player.
		string str = string.Format("{0}\n\nOrderId : {1}", message, commonOrderId);
		
		// 아이템 지불 실패
		NOkMessageBox.OpenMessageBox (NUtil.Localize("Label_Common_Notify"), str, null, string.Empty);
	}

	void OnFindPlayerInfo(string data)
	{
		Debug.Log ("OneSDK_IOSInterface[OnFindPlayerInfo]");

		string[] temp = data.Split ('|');
		string serverID = temp [0];
		string roleID = temp [1];

		// A visit starts only when the server field, converted with NEncoder.StrToByte, equals the
		// current server type and the role id is not empty; the role id is then converted to
		// ulong.
		if (NUDWSystemManager.m_UDW.serverType == NEncoder.StrToByte (serverID))
		{
			if(!string.IsNullOrEmpty(roleID))
			{
				if(NSession.sm_Session != null)
				{
					NSession.sm_Session.StartCoroutine(
						NSession.sm_Session.Process_Visit(
							NEncoder.StrToULong(roleID), 
							string.Empty, 
							TroopType.Troop_Pvp)); 
				}
			}
		}
	}

	void SetADData(string data)
	{
		Debug.Log ("OneSDK_IOSInterface[SetADData]");
		// Needs seven fields in the order area, code, platform, source, channel, ad id, os.
		string[] temp = data.Split ('|');
		m_ADData_Area = temp [0];
		m_ADData_Code = temp [1];
		m_ADData_Platform = temp [2];
		m_ADData_Source = temp [3];
		m_ADData_Channel = temp [4];
		m_ADData_Adid = temp [5];
		m_ADData_Os = temp [6];
	}
	
	/// <summary>
	/// Each getter returns null until SetADData has run on this instance.
	/// </summary>
	public string GetADData_ad_id()
	{
		return m_ADData_Adid;
	}
	
	public string GetADData_source()
	{
		return m_ADData_Source;
	}
	
	public string GetADData_platform()
	{
		return m_ADData_Platform;
	}
	
	public string GetADData_channel()
	{
		return m_ADData_Channel;
	}
	
	public string GetADData_area()
	{
		return m_ADData_Area;
	}
	
	public string GetADData_code()
	{
		return m_ADData_Code;
	}
	
	public string GetADData_os()
	{
		return m_ADData_Os;
	}

}
