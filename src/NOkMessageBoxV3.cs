/*
 * Fills a pushed dialog with a caption, a text and an optional item, and keeps the shown box in
 * sm_Instance so a later open or CloseMessageBox can destroy it first. No callback is stored, so
 * closing the box only closes it.
 */
using UnityEngine;

/// <summary>
/// Single-button message box that also shows one item, e.g. the reward that could not be taken.
/// </summary>
public class NOkMessageBoxV3 : NGuiBase
{
	public static NOkMessageBoxV3	sm_Instance = null;

	public UILabel			m_TxCaption;
	public UILabel			m_TxContent;
	public NUpdateItemInfo	m_ItemInfo;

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

	public static NOkMessageBoxV3 OpenMessageBox(string cationText, string contentText, NItemInstance itemInst)
	{
		// Opening always destroys the box already shown, so at most one of these boxes is open.
		CloseMessageBox();

		if (NManagerBase.sm_BaseInstance == null)
			return null;

		GameObject boxObj = NManagerBase.sm_BaseInstance.PushDialog(NConstants.MessageBoxOkV3_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (boxObj == null)
			return null;

		NOkMessageBoxV3 box = boxObj.GetComponent<NOkMessageBoxV3>();
		if (box == null)
			box = boxObj.AddComponent<NOkMessageBoxV3>();

		// Registered so the next OpenMessageBox or CloseMessageBox finds this box and destroys it.
		sm_Instance = box;

		if (box.m_TxCaption != null)
			box.m_TxCaption.text = cationText;
		if (box.m_TxContent != null)
			box.m_TxContent.text = contentText;

		// Without an item the item slot is hidden.
		if (box.m_ItemInfo != null)
		{
			box.m_ItemInfo.gameObject.SetActive(itemInst != null);
			if (itemInst != null)
				box.m_ItemInfo.Item_Inst = itemInst;
		}

		return box;
	}

	public static void CloseMessageBox()
	{
		if (sm_Instance != null)
		{
			Destroy(sm_Instance.gameObject);
			// Cleared right away because Destroy only takes effect at the end of the frame, later
			// than this call returns.
			sm_Instance = null;
		}
	}
}
