/*
 * Shows a popup that lists inventory candidates for one material slot and records which of them
 * the player picks. Init starts a coroutine that waits until the end of the frame, then clones
 * card or item template rows into the grid. Rows whose sequence is already in the slot's
 * m_SelectMaterial start selected. The register, change and remove methods edit that list on the
 * slot in place. Locked items are held back by MaterialCheck, which offers to unlock them through
 * a yes/no box that calls Event_ItmeUnLock by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 재료 등록 UI
public class NSpecialComposeUseMaterialGui : NGuiBase
{
	public GameObject m_objFrame;
	public NUpdateItemInfo m_objItem;
	public NUpdateCardInstInfo m_objCard;
	public UIScrollView m_Scroll;
	public UIGrid m_Grid;
	public UILabel m_lbNoneMaterial;

	[HideInInspector]
	public NItemCombineObject m_selectCombineObject;

	[HideInInspector]
	public NUpdateItemInfo m_selectUpdteItemInfo;

	/// <summary>
	/// The slot being edited, set in InitGuiCo. The selection methods do nothing while it is null.
	/// </summary>
	[HideInInspector]
	private NUpdateSpecialComposeInfo m_MatInfo;

	/// <summary>
	/// Rows built by InitGuiCo, used to refresh them and to find a row by sequence. OnDestroy sets
	/// both lists to null.
	/// </summary>
	[HideInInspector]
	public List<NUpdateItemInfo> m_itemInfoList = new List<NUpdateItemInfo>();
	[HideInInspector]
	public List<NUpdateCardInstInfo> m_cardInfoList = new List<NUpdateCardInstInfo>();

	public static NSpecialComposeUseMaterialGui sm_Instance = null;


	//----------------------------------------
	//	MonoBehaviour Functions << 
	//----------------------------------------
	public void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// The frame stays hidden until InitGuiCo receives a slot.
		if (m_objFrame)
			m_objFrame.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (m_itemInfoList != null)
			m_itemInfoList.Clear();

		if (m_cardInfoList != null)
			m_cardInfoList.Clear();

		m_itemInfoList = null;
		m_cardInfoList = null;

		sm_Instance = null;

		m_selectCombineObject = null;
	}

	//----------------------------------------
	//	user function << 
	//----------------------------------------
	public void Init(NUpdateSpecialComposeInfo info)
	{
		StartCoroutine(InitGuiCo(info));
	}

	/// <summary>
	/// Builds rows only after the end of the frame. A null slot destroys the component held in
	/// sm_Instance. Types other than card and item build no rows, but the frame still shows and the
	/// grid is repositioned.
	/// </summary>
	public IEnumerator InitGuiCo(NUpdateSpecialComposeInfo info)
	{
		yield return new WaitForEndOfFrame();

		if (info == null)
		{
			Destroy(sm_Instance);
		}
		else
		{
			if (m_objFrame)
				m_objFrame.SetActive(true);

			m_MatInfo = info;

			// 재료 타입별로 재료 리스트 생성
			switch (info.m_ComposeType)
			{
			case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_CARD:
				List<NCardInstance> cardInsts = null;
				if (NCardTroopInven.sm_Instance)
				{
					cardInsts = NCardTroopInven.sm_Instance.TroopDic.FindCardInstList(info.m_matIndex);
				}

				if (cardInsts != null)
				{
					foreach (NCardInstance troopInst in cardInsts)
					{
						// Each candidate is cloned from the template under the grid and activated.
						GameObject go = NGuiBase.AddChild(m_Grid.gameObject, m_objCard.gameObject, false);
						if (go != null)
						{
							go.SetActive(true);
							NUpdateCardInstInfo instInfo = go.GetComponent<NUpdateCardInstInfo>();
							if (instInfo != null)
							{
								instInfo.Card_Inst = troopInst;

								if (info.m_SelectMaterial != null)
								{
									foreach (ulong matSequence in info.m_SelectMaterial)
									{
										if (matSequence == troopInst.Card_Seq)
										{
											instInfo.SetSelected(true, true);
											break;
										}
									}
								}

								m_cardInfoList.Add(instInfo);
							}
						}
					}
				}

				// With rows present the empty label is hidden. Otherwise only its text is set, and
				// its active state is left as it was.
				if (m_cardInfoList.Count > 0)
				{
					if (m_lbNoneMaterial != null)
					{
						m_lbNoneMaterial.gameObject.SetActive(false);
					}
				}
				else
				{
					if (m_lbNoneMaterial != null)
					{
						m_lbNoneMaterial.text = NUtil.Localize("Message_SpecialReborn_Hero_Notice");
					}
				}
				break;
			case NHeroSpecialComposeManager.COMPOSE_MAT_TYPE.CMT_ITEM:
				List<NItemInstance> itemInsts = null;
				if (NItemInven.sm_Instance)
				{
					itemInsts = NItemInven.sm_Instance.FindItemInstListByIndex(info.m_matIndex);
				}

				if (itemInsts != null)
				{
					foreach (NItemInstance itemInst in itemInsts)
					{
						GameObject go = NGuiBase.AddChild(m_Grid.gameObject, m_objItem.gameObject, false);
						if (go != null)
						{
							go.SetActive(true);
							NUpdateItemInfo instInfo = go.GetComponent<NUpdateItemInfo>();
							if (instInfo != null)
							{
								instInfo.Item_Inst = itemInst;

								if (info.m_SelectMaterial != null)
								{
									foreach (ulong matSequence in info.m_SelectMaterial)
									{
										if (matSequence == itemInst.ItemSeq)
										{
											instInfo.SetSelected(true);
											break;
										}
									}
								}

								m_itemInfoList.Add(instInfo);
							}
						}
					}
				}

				if (m_itemInfoList.Count > 0)
				{
					if (m_lbNoneMaterial != null)
					{
						m_lbNoneMaterial.gameObject.SetActive(false);
					}
				}
				else
				{
					if (m_lbNoneMaterial != null)
					{
						m_lbNoneMaterial.text = NUtil.Localize("Message_SpecialReborn_Item_Notice");
					}
				}
				break;
			}

			if (m_Grid != null)
			{
				m_Grid.Reposition();
			}
		}

		yield return null;
	}



	/// <summary>
	/// List.Find returns 0 when nothing matches, so == 0 means the card is not selected yet. It
	/// adds only while the selection is below m_matCount. With m_matCount 2 and one entry it adds
	/// and returns true; with two entries it returns false.
	/// </summary>
	public bool SetRegistInfo(NUpdateCardInstInfo info)
	{
		if (info != null && info.Card_Inst != null && m_MatInfo != null)
		{
			if (m_MatInfo.m_SelectMaterial.Find(s => s == info.Card_Inst.Card_Seq) == (ulong)0)
			{
				if (m_MatInfo.m_matCount > m_MatInfo.m_SelectMaterial.Count)
				{
					m_MatInfo.m_SelectMaterial.Add(info.Card_Inst.Card_Seq);
					m_MatInfo.UpdateGui();
					return true;
				}
				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Swaps the first selected sequence for this card: it deselects that row, removes the
	/// sequence, then selects and adds the new one. Nothing happens unless that first sequence is
	/// nonzero and found among the rows. Unlike SetRegistInfo, it does not call the slot's
	/// UpdateGui.
	/// </summary>
	public void ChangeSelectMaterial(NUpdateCardInstInfo info)
	{
		if (info != null && info.Card_Inst != null && m_MatInfo != null)
		{
			ulong hadValue = 0;
			if (m_MatInfo.m_SelectMaterial != null && m_MatInfo.m_SelectMaterial.Count > 0)
			{
				hadValue = m_MatInfo.m_SelectMaterial[0];
			}

			if (hadValue > 0 && m_cardInfoList != null)
			{
				bool bSearch = false;
				foreach (NUpdateCardInstInfo updateMaterials in m_cardInfoList)
				{
					if (updateMaterials.Card_Inst.Card_Seq == hadValue)
					{
						bSearch = true;
						updateMaterials.SetSelected(false, true);
						m_MatInfo.m_SelectMaterial.Remove(hadValue);
						break;
					}
				}

				if (bSearch)
				{
					info.SetSelected(true, true);
					m_MatInfo.m_SelectMaterial.Add(info.Card_Inst.Card_Seq);
				}
			}
		}
	}

	public void RemoveInfo(NUpdateCardInstInfo info)
	{
		// 정보 제거
		if (info != null && info.Card_Inst != null && m_MatInfo != null)
		{
			// A Find result above 0 means the sequence is selected. The slot GUI refreshes only
			// when something was removed.
			if (m_MatInfo.m_SelectMaterial.Find(s => s == info.Card_Inst.Card_Seq) > (ulong)0)
			{
				m_MatInfo.m_SelectMaterial.Remove(info.Card_Inst.Card_Seq);
				m_MatInfo.UpdateGui();
			}
		}
	}

	/// <summary>
	/// Same rule as the card version, keyed by ItemSeq.
	/// </summary>
	public bool SetRegistInfo(NUpdateItemInfo info)
	{
		if (info != null && info.Item_Inst != null && m_MatInfo != null)
		{
			if (m_MatInfo.m_SelectMaterial.Find(s => s == info.Item_Inst.ItemSeq) == (ulong)0)
			{
				if (m_MatInfo.m_matCount > m_MatInfo.m_SelectMaterial.Count)
				{
					m_MatInfo.m_SelectMaterial.Add(info.Item_Inst.ItemSeq);
					m_MatInfo.UpdateGui();
					return true;
				}

				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Same swap of the first selected entry as the card version, using item rows.
	/// </summary>
	public void ChangeSelectMaterial(NUpdateItemInfo info)
	{
		if (info != null && info.Item_Inst != null && m_MatInfo != null)
		{
			ulong hadValue = 0;
			if (m_MatInfo.m_SelectMaterial != null && m_MatInfo.m_SelectMaterial.Count > 0)
			{
				hadValue = m_MatInfo.m_SelectMaterial[0];
			}

			if (hadValue > 0 && m_itemInfoList != null)
			{
				bool bSearch = false;
				foreach (NUpdateItemInfo updateMaterials in m_itemInfoList)
				{
					if (updateMaterials.Item_Inst.ItemSeq == hadValue)
					{
						bSearch = true;
						updateMaterials.SetSelected(false);
						m_MatInfo.m_SelectMaterial.Remove(hadValue);
						break;
					}
				}

				if (bSearch)
				{
					info.SetSelected(true);
					m_MatInfo.m_SelectMaterial.Add(info.Item_Inst.ItemSeq);
				}
			}
		}
	}

	public void RemoveInfo(NUpdateItemInfo info)
	{
		if (info != null && info.Item_Inst != null && m_MatInfo != null)
		{
			if (m_MatInfo.m_SelectMaterial.Find(s => s == info.Item_Inst.ItemSeq) > (ulong)0)
			{
				m_MatInfo.m_SelectMaterial.Remove(info.Item_Inst.ItemSeq);
			}

			// Unlike the card version, the slot refreshes even when nothing was removed.
			m_MatInfo.UpdateGui();
		}
	}

	/// <summary>
	/// Remembers the row for Event_ItmeUnLock. A locked item opens the unlock prompt and returns
	/// false. A null or unlocked item returns true.
	/// </summary>
	public bool MaterialCheck(NUpdateItemInfo info)
	{
		if (info != null && info.Item_Inst != null)
		{
			m_selectUpdteItemInfo = info;

			if (info.Item_Inst.IsLock)
			{
				// 보호 아이템을 해제한다.
				NMessageBoxYesNo.OpenMessageBoxYesNo(
					NUtil.Localize("Message_Item_Combine_ItemUnlock"),
					new NEventDelegate(this, "Event_ItmeUnLock"),
					null);

				return false;
			}
		}

		return true;
	}

	public void Event_ItmeUnLock()
	{
		// 아이템 락을 해제한다.
		if (m_selectUpdteItemInfo != null && m_selectUpdteItemInfo.Item_Inst != null)
		{
			// The unlock request runs as a coroutine on this component, keyed by the remembered
			// item's guid.
			StartCoroutine(NSession.sm_Session.Process_ItemLockOrUnLock(m_selectUpdteItemInfo.Item_Inst.m_ItemGuid, 0));
		}
	}

	// 정보 변경
	public void UpdateGui()
	{
		if (m_itemInfoList != null)
		{
			foreach (NUpdateItemInfo itemGui in m_itemInfoList)
			{
				itemGui.ReflashItem();
			}
		}

		// 영웅 카드 정보 갱신
		if (m_cardInfoList != null)
		{
			foreach (NUpdateCardInstInfo cardGui in m_cardInfoList)
			{
				cardGui.StartUpdateByCardInstCo();
			}
		}
	}

	// 인벤 재료 정보 갱신
	public void UpdateMatInfo(NItemInstance inst)
	{
		if (m_itemInfoList != null)
		{
			foreach (NUpdateItemInfo itemGui in m_itemInfoList)
			{
				if (itemGui.Item_Inst != null && itemGui.Item_Inst.ItemSeq == inst.ItemSeq)
				{
					itemGui.Item_Inst = inst;
					break;
				}
			}
		}
	}

	// 인벤 재료 정보 갱신
	public void UpdateMatInfo(NCardInstance inst)
	{
		if (m_cardInfoList != null)
		{
			foreach (NUpdateCardInstInfo cardGui in m_cardInfoList)
			{
				if (cardGui.Card_Inst != null && cardGui.Card_Inst.Card_Seq == inst.Card_Seq)
				{
					cardGui.Card_Inst = inst;
					break;
				}
			}
		}
	}
}
