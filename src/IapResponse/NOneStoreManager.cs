/*
 * Connects a Unity game to an Android in-app payment adapter through a Java `RequestAdapter`
 * object, and defines the JSON shapes of that adapter's replies, each with a text dump for
 * logging. `init` needs `Awake` to have set `sm_Instance` first, because it creates the adapter
 * and then asks the singleton to restore purchases. A purchase runs in order: `RequestPaymenet`
 * calls `requestPayment`, then `PaymentResponse` stores the reply and calls `verifyReceipt`, then
 * `ReceiptVerificationResponse` passes the first verified product and the stored reply to the shop
 * purchase coroutine. The purchase-history path in `CommandResponse` sends each still-valid
 * product through the same coroutine as a restore.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace IapResponse
{
	/// <summary>
	/// Holds a code/message pair; ToString renders it as lines such as "[Status]\ncode: X\nmessage:
	/// Y\n".
	/// </summary>
	[System.Serializable]
	public class Status
	{
		public string code;
		public string message;

		public string ToString()
		{
			StringBuilder builder = new StringBuilder("[Status]\n");
			builder.Append("code: " + code + "\n");
			builder.Append("message: " + message + "\n");

			return builder.ToString();
		}
	}

	/// <summary>
	/// Main body of a reply; JsonUtility fills these public fields from matching JSON keys, and
	/// ToString appends each product's own dump only when the list is non-null.
	/// </summary>
	[System.Serializable]
	public class Result
	{
		public string message;
		public string code;
		public string txid;
		public string receipt;

		public int count;
		public List<IapResponse.Product> product;

		public string ToString()
		{
			StringBuilder builder = new StringBuilder("[Result]\n");
			builder.Append("message: " + message + "\n");
			builder.Append("code: " + code + "\n");
			builder.Append("txid: " + txid + "\n");
			builder.Append("receipt: " + receipt + "\n");
			builder.Append("count: " + count + "\n");

			if (product != null)
			{
				foreach (IapResponse.Product e in product)
				{
					builder.Append(e.ToString());
				}
			}

			return builder.ToString();
		}
	}

	/// <summary>
	/// Top-level reply envelope; CommandResponse uses `method` to choose handling, and
	/// PaymentResponse reads `result` without a null check.
	/// </summary>
	[System.Serializable]
	public class Response
	{
		public string api_version;
		public string identifier;
		public string method;

		public IapResponse.Result result;

		public string ToString()
		{
			StringBuilder builder = new StringBuilder("[Response]\n");
			builder.Append("api_version: " + api_version + "\n");
			builder.Append("identifier: " + identifier + "\n");
			builder.Append("method: " + method + "\n");

			if (result != null)
			{
				builder.Append("\n" + result.ToString());
			}

			return builder.ToString();
		}
	}
}

namespace IapVerifyReceipt
{
	/// <summary>
	/// Verification reply; ReceiptVerificationResponse treats status 0 as success and reads only
	/// the first product, after checking count and the list size.
	/// </summary>
	[System.Serializable]
	public class VerifyReceipt
	{
		public int status;
		public string detail;
		public string message;

		public int count;
		public List<IapVerifyReceipt.Product> product;

		public string ToString()
		{
			StringBuilder builder = new StringBuilder("[VerifyReceipt]\n");
			builder.Append("status: " + status + "\n");
			builder.Append("detail: " + detail + "\n");
			builder.Append("message: " + message + "\n");
			builder.Append("count: " + count + "\n");

			if (product != null)
			{
				foreach (Product e in product)
				{
					builder.Append(e.ToString());
				}
			}

			return builder.ToString();
		}
	}
}

/// <summary>
/// A single scene-persistent instance stores one payment reply for the next verification, while the
/// Java handles are static and shared.
/// </summary>
public class NOneStoreManager : MonoBehaviour
{
	public static NOneStoreManager sm_Instance;
	static AndroidJavaClass unityPlayerClass;                       // 유니티 플레이어 클래스  
	static AndroidJavaObject currentActivity;                      // 현재 있는 액티비티 가져오기
	/// <summary>
	/// Stays null unless init ran with the matching market and found an activity; RequestPaymenet
	/// then returns without doing anything.
	/// </summary>
	static AndroidJavaObject iapRequestAdapter = null;			// 원스토어 결제 요청

	/// <summary>
	/// Passed as the first argument to both requestPayment and verifyReceipt.
	/// </summary>
	public static string m_OnestoreAppID = "ONESTORE_APP_ID";

	/// <summary>
	/// Set only on a successful payment reply and never cleared, so each verification pairs with
	/// the most recent successful payment.
	/// </summary>
	private IapResponse.Response m_responData;

	/// <summary>
	/// init reads sm_Instance, so this must run before init is called.
	/// </summary>
	protected void Awake()
	{
		sm_Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	protected void Start()
	{
    }

	/// <summary>
	/// Disposes the Java handles but leaves ListnersAdded true, so a later init call skips its
	/// setup.
	/// </summary>
	protected void OnDestroy()
    {
        sm_Instance = null;

		if (unityPlayerClass != null)
		{
			unityPlayerClass.Dispose();
		}

		if (currentActivity != null)
		{
			currentActivity.Dispose();
		}

		if (iapRequestAdapter != null)
		{
			iapRequestAdapter.Dispose();
		}
    }

    /// <summary>
    /// Makes init run its setup at most once; it is set even when the market does not match, which
    /// turns later calls into no-ops.
    /// </summary>
    private static bool ListnersAdded = false;

	public static void init()
	{
		if (ListnersAdded == false)
		{
			if (NConstants.sm_Instance.UDW_market == MarketType.OneStore)
			{
				unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

				if (currentActivity != null)
				{
					// The adapter's last constructor argument is false on the LIVE server and true
					// on any other server.
					if (NSession.sm_Session.UDWSelecteServer == NSession.UDWServerList.LIVE)
					{
						iapRequestAdapter = new AndroidJavaObject("com.onestore.iap.unity.RequestAdapter", "NOneStoreManager", currentActivity, false);
					}
					else
					{
						iapRequestAdapter = new AndroidJavaObject("com.onestore.iap.unity.RequestAdapter", "NOneStoreManager", currentActivity, true);
					}
				}

				// Asks for purchase history as soon as the adapter exists, so earlier purchases go
				// through the restore path.
				if (iapRequestAdapter != null)
				{
					sm_Instance.ResotrePurchase();
				}
			}

			ListnersAdded = true;
		}
	}

	public void Exit()
	{
	}

	/// <summary>
	/// Builds a non-restore purchase record from the verified product and the stored payment reply,
	/// then starts the shop coroutine with final argument true. Convert.ToUInt64 throws if tid is
	/// not a number or is outside the ulong range, so no record is sent in that case.
	/// </summary>
	static void OnProcessingPurchasedProduct(IapVerifyReceipt.Product Purchase, IapResponse.Response m_responData)
	{
		if (Purchase != null && m_responData != null)
		{
			ulong temp_seq = Convert.ToUInt64(Purchase.tid);

			NetPurchaseInfo NetPurchase = new NetPurchaseInfo();

			NetPurchase.market = NApplication.GetMarketType();
			NetPurchase.platform = NPlatformLoginManager.PlatformType;
			NetPurchase.usertype = NUserInstance.sm_Instance.m_UserType;
			NetPurchase.country = NApplication.GetCountryCode();
			NetPurchase.language = NApplication.GetLanguageCode();
			NetPurchase.purchase_seq = temp_seq;
			NetPurchase.store_prod_id = Purchase.product_id;
			NetPurchase.phone_idx = NPermissionInterface.Instance.getLine1Number();
			NetPurchase.receipt_key = m_responData.result.txid;
			NetPurchase.receipt = m_responData.result.receipt;
			NetPurchase.restore = false;

			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(null, false, NetPurchase, true));
		}
	}

	/// <summary>
	/// Both methods are thin forwards to the request methods below.
	/// </summary>
	public void Consume(string productID)
	{
		this.RequestSubtractPoints(productID);
	}

	public void ResotrePurchase()
	{
		this.RequestPurchaseHistory();
	}

	/// <summary>
	/// A restored record takes receipt_key from the product's startDate and sets no purchase_seq or
	/// receipt. A notice popup opens before the coroutine starts with final argument false.
	/// </summary>
	private void RestorePurchaseProduct(IapResponse.Product product)
	{
		if (product == null)
		{
			return;
		}

		NetPurchaseInfo NetPurchase = new NetPurchaseInfo();

		NetPurchase.market = NApplication.GetMarketType();
		NetPurchase.platform = NPlatformLoginManager.PlatformType;
		NetPurchase.usertype = NUserInstance.sm_Instance.m_UserType;
		NetPurchase.country = NApplication.GetCountryCode();
		NetPurchase.language = NApplication.GetLanguageCode();
		NetPurchase.store_prod_id = product.id;
		NetPurchase.phone_idx = NPermissionInterface.Instance.getLine1Number();
		NetPurchase.receipt_key = product.startDate;
		NetPurchase.restore = true;

		NPopupMessageBox.OpenPopupMessageBox(NUtil.Localize("SystemMSG_ResotrePurchase"), true, false);

		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopPurchase(null, false, NetPurchase, false));
	}

	public void RequestPurchaseHistory()
	{
	}

	public void RequestProductInfo()
	{
	}

	public void RequestCheckPurchasability(string productID)
	{
	}

	public void RequestSubtractPoints(string productID)
	{
	}

	public void RequestCancelSubscription(string productID)
	{
	}

	/// <summary>
	/// Parses the JSON reply and branches on `method`. For purchase history, each product with
	/// validity above 0 is restored: validities [0, 3] restore only the second. A
	/// "change_product_properties" reply with code "0000" matches a branch that takes no action.
	/// </summary>
	public void CommandResponse(string response)
	{
		Debug.Log("--------------------------------------------------------");
		Debug.Log("[UNITY] CommandResponse >>> " + response);
		Debug.Log("--------------------------------------------------------");

		IapResponse.Response data = JsonUtility.FromJson<IapResponse.Response>(response);
		Debug.Log(">>> " + data.ToString());
		Debug.Log("--------------------------------------------------------");

		if (data.method == "request_purchase_history") {
			for (int i = 0; i < data.result.product.Count; i++)
			{
				IapResponse.Product product = data.result.product[i];
				if (product.validity > 0)
				{
					RestorePurchaseProduct(product);
				}
			}
		}
		else if (data.method == "change_product_properties" && data.result.code == "0000")
		{

		}
	}

	/// <summary>
	/// Only logs the error; no popup is shown or closed.
	/// </summary>
	public void CommandError(string message)
	{
		Debug.Log("--------------------------------------------------------");
		Debug.Log("[UNITY] CommandError >>> " + message);
		Debug.Log("--------------------------------------------------------");

		IapError.Error data = JsonUtility.FromJson<IapError.Error>(message);
		Debug.Log(">>> " + data.ToString());
		Debug.Log("--------------------------------------------------------");
	}

	#region RequestPayment management methods

	/// <summary>
	/// Uses the product's display name when the data manager and the product index resolve to a
	/// product, and an empty string otherwise; the last adapter argument is always empty.
	/// </summary>
	public void RequestPaymenet(string SKU, string DeveloperPayload, int productIndex)
	{
		if (iapRequestAdapter == null)
		{
			return;
		}

		string strProductName = string.Empty;

		if (NDataManager.sm_Instance != null)
		{
			NProductData item = NDataManager.sm_Instance.FindProductData(productIndex);
			if (item != null)
			{
				strProductName = item.GetProductNameNS();
			}
		}

		iapRequestAdapter.Call("requestPayment", m_OnestoreAppID, SKU, strProductName, DeveloperPayload, string.Empty);
	}

	/// <summary>
	/// Only code "0000" counts as success. On success the no-touch popup stays open, because the
	/// verification callbacks close it. Any other code shows the reply's message and closes the
	/// popup.
	/// </summary>
	public void PaymentResponse(string response)
	{
		Debug.Log("--------------------------------------------------------");
		Debug.Log("[UNITY] PaymentResponse >>> " + response);
		Debug.Log("--------------------------------------------------------");

		IapResponse.Response data = JsonUtility.FromJson<IapResponse.Response>(response);
		Debug.Log(">>> " + data.ToString());
		Debug.Log("--------------------------------------------------------");
		if (data.result.code == "0000")
		{
			m_responData = data;
			iapRequestAdapter.Call("verifyReceipt", m_OnestoreAppID, data.result.txid, data.result.receipt);
		}
		else
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), data.result.message, null, string.Empty);
			NPopupNoTouchBox.ClosePopupNoTouchBox();
		}
	}

	/// <summary>
	/// Shows the adapter's errorMessage and closes the no-touch popup that was opened while the
	/// payment was pending.
	/// </summary>
	public void PaymentError(string message)
	{
		Debug.Log("--------------------------------------------------------");
		Debug.Log("[UNITY] PaymentError >>> " + message);
		Debug.Log("--------------------------------------------------------");

		IapError.Error data = JsonUtility.FromJson<IapError.Error>(message);
		Debug.Log(">>> " + data.ToString());
		Debug.Log("--------------------------------------------------------");

		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), data.errorMessage, null, string.Empty);
		NPopupNoTouchBox.ClosePopupNoTouchBox();
	}


	#endregion

	#region ReceiptVerification management methods

	/// <summary>
	/// Processes a purchase only when status is 0, count and the product list are both above zero,
	/// and a payment reply is stored. With count 2, only product[0] is sent on. A non-zero status
	/// shows the message, and every path ends by closing the no-touch popup.
	/// </summary>
	public void ReceiptVerificationResponse(string result)
	{
		Debug.Log("--------------------------------------------------------");
		Debug.Log("[UNITY] ReceiptVerificationResponse >>> " + result);
		Debug.Log("--------------------------------------------------------");

		IapVerifyReceipt.VerifyReceipt data = JsonUtility.FromJson<IapVerifyReceipt.VerifyReceipt>(result);
		Debug.Log(">>> " + data.ToString());
		Debug.Log("--------------------------------------------------------");

		if (data.status == 0)
		{
			if (data.count > 0 && data.product.Count > 0 && m_responData != null)
			{
				IapVerifyReceipt.Product product = data.product[0];

				OnProcessingPurchasedProduct(product, m_responData);
			}
		}
		else
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), data.message, null, string.Empty);
		}

		NPopupNoTouchBox.ClosePopupNoTouchBox();
	}

	/// <summary>
	/// Same handling as PaymentError: shows errorMessage and closes the popup, with no purchase
	/// recorded.
	/// </summary>
	public void ReceiptVerificationError(string message)
	{
		Debug.Log("--------------------------------------------------------");
		Debug.Log("[UNITY] ReceiptVerificationError >>> " + message);
		Debug.Log("--------------------------------------------------------");

		IapError.Error data = JsonUtility.FromJson<IapError.Error>(message);
		Debug.Log(">>> " + data.ToString());
		Debug.Log("--------------------------------------------------------");

		NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), data.errorMessage, null, string.Empty);
		NPopupNoTouchBox.ClosePopupNoTouchBox();
	}

	#endregion
}
