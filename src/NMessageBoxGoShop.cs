/*
 * Opens a shop-offer message box and fills in its caption and content; its go-shop button closes
 * the box, then asks the user instance to go to the shop. sm_Instance holds the open box, and a
 * new box replaces any box already open.
 */
using UnityEngine;

/// <summary>
/// Tells the player a currency is short and offers to go to the shop, on the tab the last failed
/// balance check chose.
/// </summary>
public class NMessageBoxGoShop : NGuiBase
{
	public static NMessageBoxGoShop	sm_Instance = null;

	public UILabel	m_TxCaption;
	public UILabel	m_TxContent;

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
		// Destroy is deferred, so a replaced box's OnDestroy runs after its successor is
		// registered; the check keeps the new box registered.
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public static NMessageBoxGoShop OpenMessagGoShop(string contentText)
	{
		// Unlike the quit box, an open box is destroyed rather than reused, so each call shows a
		// fresh box.
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			sm_Instance = null;
		}

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog("Resources/Prefabs/UI/MsgBox/NMessageBoxGoShopPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NMessageBoxGoShop box = boxObj.GetComponent<NMessageBoxGoShop>();
		// Adding a missing component lets a prefab without one still work as this box.
		if (box == null)
			box = boxObj.AddComponent<NMessageBoxGoShop>();

		sm_Instance = box;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = NUtil.Localize("Label_Common_Notify");
		if (box.m_TxContent != null)
			box.m_TxContent.text = contentText;

		return box;
	}

	public void OnClick_GoShop()
	{
		OnClick_Close();

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.GoShop();
	}
}
