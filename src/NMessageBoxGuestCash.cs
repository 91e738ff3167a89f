using UnityEngine;

/// <summary>
/// Warns a guest account before a cash purchase; Yes goes on with the store purchase of the kept
/// product, No just closes.
/// </summary>
public class NMessageBoxGuestCash : NGuiBase
{
	public static NMessageBoxGuestCash	sm_Instance = null;

	public UILabel	m_TxCaption;
	public UILabel	m_TxContent;

	protected int	m_ProductIndex = 0;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public static NMessageBoxGuestCash OpenMessagGuestCash(int productIndex)
	{
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog("Resources/Prefabs/UI/MsgBox/NMessageBoxGuestCashPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NMessageBoxGuestCash box = boxObj.GetComponent<NMessageBoxGuestCash>();
		if (box == null)
			box = boxObj.AddComponent<NMessageBoxGuestCash>();

		sm_Instance = box;
		box.m_ProductIndex = productIndex;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = NUtil.Localize("Label_Common_Notify");

		return box;
	}

	/// <summary>
	/// Input is blocked while the purchase id request runs, as for a signed-in account.
	/// </summary>
	public void OnClick_Yes()
	{
		OnClick_Close();

		if (m_ProductIndex == 0 || NSession.sm_Session == null)
			return;

		NPopupNoTouchBox.OpenPopupNoTouchBox(true);
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ShopRequestPurchaseID(m_ProductIndex));
	}

	public void OnClick_No()
	{
		OnClick_Close();
	}
}
