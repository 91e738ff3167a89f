/*
 * A persistent singleton that receives SDK callbacks. Init success triggers the store load, login
 * and logout raise static actions, and purchase and player-lookup results are handled the same way
 * as in OneSDK_IOSInterface.
 */
using UnityEngine;
using SA.Common.Pattern;

public class OneSDK_RalletixManager : Singleton<OneSDK_RalletixManager> 
{
	/// <summary>
	/// These are public fields, not events, so any code can replace the whole delegate; the empty
	/// default lets them be invoked without a null check.
	/// </summary>
	public static System.Action<string, string> Action_onLoginSucceed = delegate
	{
	};
	public static System.Action Action_onLogoutSucceed = delegate
	{
	};
	
	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);
		Debug.Log ("OneSDK_RalletixManager Awake");
	}

	// 初始化
	public void Init()
	{

	}

	void onInitSucceed(){
		Debug.Log ("OneSDK_RalletixManager[onInitSucceed]");

		// OneSDK_StoreManager.LoadStore sends only on its first call, so a repeated init callback
		// does not resend the product list.
		Singleton<OneSDK_StoreManager>.Instance.LoadStore ();
	}
	
	void onMessage(string message){
		NOkMessageBox.OpenMessageBox (NUtil.Localize("Label_Common_Notify"), message, null, string.Empty);
	}

	void onLoginSucceed(string data)
	{
		Debug.Log ("OneSDK_RalletixManager[onLoginSucceed]");

		// Expects "userID|token"; with fewer fields, the index access throws before the action
		// runs.
		string[] temp = data.Split ('|');
		string userID = temp [0];
		string token = temp [1];

		Debug.Log ("userid : " + userID);

		Action_onLoginSucceed (userID, token);
	}

	void onLogoutSucceed()
	{
		Debug.Log ("OneSDK_RalletixManager[onLogoutSucceed]");
		Action_onLogoutSucceed ();
	}
	
	void onPaySuccess(string commonOrderId){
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
	
	void onPayFailed(string message){
		NPopupNoTouchBox.ClosePopupNoTouchBox();
		// Unlike the iOS handler, the message is shown as it arrives, with no order id split out.
		NOkMessageBox.OpenMessageBox (NUtil.Localize("Label_Common_Notify"), message, null, string.Empty);
	}

	void OnFindPlayerInfo(string data)
	{
		Debug.Log ("OneSDK_RalletixManager[OnFindPlayerInfo]");
		
		string[] temp = data.Split ('|');
		string serverID = temp [0];
		string roleID = temp [1];
		
		Debug.Log ("serverID : " + serverID);
		Debug.Log ("roldID : " + roleID);
		
		// Visits only a player on the current server type and only with a non-empty role id.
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
}
