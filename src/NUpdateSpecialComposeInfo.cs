using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One material slot of the special compose screen: what it asks for (cards, items, or wealth
/// and soul items held), how many, and the cards or items picked for it.
/// </summary>
public class NUpdateSpecialComposeInfo : MonoBehaviour
{
	public NUpdateCardInstInfo m_CardInfo = null;
	public NUpdateItemInfo m_ItemInfo = null;
	public UILabel m_TxCount = null;
	public GameObject m_objComplete = null;

	[HideInInspector]
	public NHeroSpecialComposeManager.COMPOSE_MAT_TYPE m_ComposeType = NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE;

	// 카드 인덱스 또는 아이템 인덱스
	[HideInInspector]
	public int m_matIndex = 0;

	[HideInInspector]
	public int m_matCount = 0;

	// 선택한 카드/아이템 seq
	[HideInInspector]
	public List<ulong> m_SelectMaterial = new List<ulong>();

	/// <summary>
	/// Cards and items count the picked ones; wealth and soul materials count the items held.
	/// </summary>
	public bool MatComplete
	{
		get
		{
			switch (m_ComposeType)
			{
				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_CARD:
				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_ITEM:
					return m_SelectMaterial.Count >= m_matCount;

				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_WEALTH:
				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_SOUL:
					return GetHaveCount() >= m_matCount;
			}
			return true;
		}
	}

	int GetHaveCount()
	{
		if (NItemInven.sm_Instance == null)
			return 0;

		return NItemInven.sm_Instance.GetHaveItemCount(m_matIndex);
	}

	/// <summary>
	/// Sets what the slot asks for; the picks are cleared. CMT_NONE empties the slot.
	/// </summary>
	public void Init(int matIndex, int matCount, NHeroSpecialComposeManager.COMPOSE_MAT_TYPE composeType)
	{
		m_matIndex = matIndex;
		m_matCount = matCount;
		m_ComposeType = composeType;
		m_SelectMaterial.Clear();

		gameObject.SetActive(composeType != NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE);

		UpdateGui();
	}

	public void UpdateGui()
	{
		NCardData cardData = null;
		NItemData itemData = null;
		int count = 0;

		if (NDataManager.sm_Instance != null)
		{
			switch (m_ComposeType)
			{
				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_CARD:
					cardData = NDataManager.sm_Instance.FindCardData(m_matIndex);
					count = m_SelectMaterial.Count;
					break;
				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_ITEM:
					itemData = NDataManager.sm_Instance.FindItemData(m_matIndex);
					count = m_SelectMaterial.Count;
					break;
				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_WEALTH:
				case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_SOUL:
					itemData = NDataManager.sm_Instance.FindItemData(m_matIndex);
					count = GetHaveCount();
					break;
			}
		}

		if (m_CardInfo != null)
		{
			m_CardInfo.gameObject.SetActive(cardData != null);
			if (cardData != null)
				m_CardInfo.Card_Data = cardData;
		}

		if (m_ItemInfo != null)
		{
			m_ItemInfo.gameObject.SetActive(itemData != null);
			if (itemData != null)
				m_ItemInfo.Item_Data = itemData;
		}

		if (m_TxCount != null)
			m_TxCount.text = m_ComposeType == NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE ? string.Empty : string.Format("{0}/{1}", count, m_matCount);

		if (m_objComplete != null)
			m_objComplete.SetActive(m_ComposeType != NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_NONE && MatComplete);

		if (NSceneHeroSpecialComposeGui.sm_Instance != null)
			NSceneHeroSpecialComposeGui.sm_Instance.UpdateComposeBtn();
	}

	/// <summary>
	/// Opens the material list to pick the cards or items of this slot.
	/// </summary>
	public void OnClick_SelectMaterial()
	{
		if (m_ComposeType != NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_CARD && m_ComposeType != NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_ITEM)
			return;

		if (NManagerBase.sm_BaseInstance == null)
			return;

		GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog(NConstants.NSpecialComposeUseMaterialGui_Path, GameLoad.CachingType.Mortality_LoadStep);
		if (dialog == null)
			return;

		NSpecialComposeUseMaterialGui materialGui = dialog.GetComponent<NSpecialComposeUseMaterialGui>();
		if (materialGui != null)
			materialGui.Init(this);
	}
}
