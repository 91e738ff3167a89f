/*
 * Lets the player choose how many of the shown item to move through guild storage, showing that
 * count against a ceiling and its gold cost. GetMaxSendCount works out the ceiling from the
 * NGuildStorageDlg mode, and SetCount clamps every button change to it before refreshing the
 * labels. IsMyItem, true when the item is in the player's own inventory, picks the per-unit price
 * and the visible gold icon. Sending hands item and count to NGuildStorageDlg, then closes.
 */
using UnityEngine;

public class NPanelGuildStorageItemInfoDlg : NPanelItemInfoDlgGui
{
	public static NPanelGuildStorageItemInfoDlg sm_NPanelGuildStorageItemInfoDlg;

	private bool IsMyItem
	{
		get
		{
			bool bResult = false;

			if (NItemInven.sm_Instance != null && m_ItemInst != null)
				bResult = NItemInven.sm_Instance.FindItemInst(m_ItemInst.m_ItemGuid) != null;

			return bResult;
		}
	}
	
	protected int m_SendCount = 1;

	public UILabel m_lbItemSendCount;
	public UILabel m_lbItemSendPrice;
	public GameObject m_GuildGoldIcon;
	public GameObject m_GoldIcon;


	#region Common

	public override void Awake()
	{
		base.Awake();
		// Static handle to the live dialog, cleared again in OnDestroy.
		sm_NPanelGuildStorageItemInfoDlg	= this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_NPanelGuildStorageItemInfoDlg = null;
	}
	#endregion

	#region UpdatePanelItemInfoDlg

	public override void UpdatePanelItemInfoDlg(NItemInstance itemInst)
	{
		base.UpdatePanelItemInfoDlg(itemInst);

		UpdateStorageText();

		if (m_GuildGoldIcon != null)
			m_GuildGoldIcon.SetActive(!IsMyItem);

		if (m_GoldIcon != null)
			m_GoldIcon.SetActive(IsMyItem);
	}
	private void UpdateStorageText()
	{
		if (m_lbItemSendCount != null && m_ItemInst != null)
		{
			int maxCount = GetMaxSendCount();

			string strCount = "{0} / {1}";

			// When nothing can be afforded or stored, the current count is shown in red through
			// color tags.
			if (maxCount <= 0)
				strCount = "[ff0000]{0}[ffffff] / {1}";

			m_lbItemSendCount.text = string.Format(strCount, m_SendCount, maxCount);
		}
		if (m_lbItemSendPrice != null)
		{
			uint goldPrice = IsMyItem ? NConstantsCS.GuildInven.TO_MEMBER_GOLD : NConstantsCS.GuildInven.TO_GUILD_GOLD;
			// Cost is count times the per-unit price, so 3 units at 100 shows "-300" after
			// GetMoneyString formatting.
			uint totalGold = (uint)m_SendCount * goldPrice;
			m_lbItemSendPrice.text = string.Format("-{0}", NUtil.GetMoneyString(totalGold.ToString()));

		}
	}
	#endregion

	#region Events
	public void OnClick_SendCountUp()
	{
		SetCount(m_SendCount + 1);	
	}
	public void OnClick_SendCountDown()
	{
		SetCount(m_SendCount - 1);
	}
	public void OnClick_SendCountMax()
	{
		int count = 1;
		if (m_ItemInst != null)
			count = m_ItemInst.m_ItemCount;

		SetCount(count);
	}

	public void OnClick_SendCountMin()
	{
		SetCount(1);
	}

	private void SetCount(int count)
	{
		m_SendCount = count;
		int maxCount = GetMaxSendCount();
		// Capping at the maximum before raising to 1 means a maximum of 0 still leaves the count
		// at 1, never 0.
		if (m_SendCount >= maxCount)
			m_SendCount = maxCount;
		if (m_SendCount <= 0)
			m_SendCount = 1;

		UpdateStorageText();
	}

	public void OnClick_Send()
	{
		if (NGuildStorageDlg.sm_Instance != null)
			NGuildStorageDlg.sm_Instance.SendItem(m_ItemInst, m_SendCount);

		OnClick_Close();
	}
	#endregion

	#region Members
	private int GetMaxSendCount()
	{
		int count = 0;
		if (m_ItemInst != null)
		{
			count = m_ItemInst.m_ItemCount;
			ulong myGold = 0;
			ulong needGold = 0;
			if (NGuildInven.sm_Instance != null && NGuildStorageDlg.sm_Instance != null)
			{
				switch (NGuildStorageDlg.sm_Instance.GetMode)
				{
					case NGuildStorageDlg.NGuildStorageMode.In:
						// In mode also caps the count by the free space the guild storage reports
						// for this item.
						int iSpace = NGuildInven.sm_Instance.GetStorageSpace(m_ItemInst);
						if (m_ItemInst.m_ItemCount > iSpace)
							count = iSpace;

						if (NUserInstance.sm_Instance != null)
							myGold = (ulong)NUserInstance.sm_Instance.Gold;

						needGold = NConstantsCS.GuildInven.TO_MEMBER_GOLD;
						break;
					case NGuildStorageDlg.NGuildStorageMode.Out:
						if (NGuildInven.sm_Instance.MyGuildInst != null)
							myGold = NGuildInven.sm_Instance.MyGuildInst.Gold;

						needGold = NConstantsCS.GuildInven.TO_GUILD_GOLD;
						break;
				}
			}


			// If either instance is missing, gold stays 0 and the maximum is 0. Otherwise, for
			// example, 250 gold at 100 per unit with 5 items allows 2.
			if (myGold <= 0)
			{
				count = 0;
			}
			else
			{
				count = Mathf.Clamp((int)(myGold / needGold), 0, count);
			}
		}
		return count;
	}
	#endregion
}
