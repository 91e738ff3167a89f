/*
 * Drives a panel that shows an item's added buffs and offers three operations on them: adding a
 * buff, raising their amplify level, and rerolling them. UpdateByItemInst does most of the work.
 * It resets the widgets through InitItemInfo and reads the item's maximum buff count, current buff
 * count and amplify level. It then picks a state with GetCurrentAwakenItemState and fills the
 * buttons, the option table, the before/after ability labels and the cost labels. The before/after
 * text depends on the step and on result flags held by the NpanelAwakenItemGui singleton. The
 * click handlers check stones with CostCheck and gold with CheckWealthBalance, then either confirm
 * and start a session coroutine or open the amplify protection dialog; displayed and checked costs
 * both come from GetStoneCost and GetGoldCost.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 아이템 진화 정보 (3단계 : 진화,증폭+진화,능력치변경)
/// </summary>
public class NUpdateAwakenItemInfo : NUpdateItem
{
	/// <summary>
	/// Holds one reusable row per base buff, added buff and skill description; InitItemInfo hides
	/// the rows and UpdateByItemInst reactivates them or creates new ones.
	/// </summary>
	public UITable m_TableOption;
	public UIScrollView m_ScrollViewOption;
	public GameObject m_PrefabOption;
	public NUpdateItemInfo m_itemInfo;
	public UILabel m_lbCurrentState;
	public UILabel m_lbNextState;
	/// <summary>
	/// Indexed by added-buff position; UpdateByItemInst fills the first m_AddBuffCnt entries, so
	/// each array needs at least m_Max_Opt_Cnt elements.
	/// </summary>
	public UILabel[] m_lbCurrentAbility;
	public UILabel[] m_lbNextAbility;
	public UISprite m_spConvertStone;
	public UISprite m_spAwakenStone;
	public UISprite m_spAmplyStone;
	public UILabel m_lbConvertStoneCost;
	public UILabel m_lbAwakenStoneCost;
	public UILabel m_lbAmplyStoneCost;
	public UILabel m_lbConvertGoldCost;
	public UILabel m_lbAwakenGoldCost;
	public UILabel m_lbAmplyGoldCost;
	public UIButton m_btnAwaken;
	public UIButton m_btnAmplify;
	public UIButton m_btnAbilityConvert;
	/// <summary>
	/// Count of entries in the instance's BaseInfo.buffs. GetCurrentAwakenItemState may lower it to
	/// m_Max_Opt_Cnt, and every later button, label and cost rule reads the lowered value.
	/// </summary>
	private int m_AddBuffCnt = 0;
	private int m_Max_Opt_Cnt = 0;	// 추가할 옵션 최대 카운트
	/// <summary>
	/// 아이템 현재 상태
	/// </summary>
	public enum AWAKEN_ITME_STATE
	{
		AIS_AWAKEN,	//진화
		AIS_AMPLIFY,	//증폭
		AIS_ABILITYCONVERT,	//능력치변경
	}

	/// <summary>
	/// Item's amplify level, overwritten on every UpdateByItemInst; GetCurrentAwakenItemState may
	/// cap it at ITEM_BUFF_MAX_AMPLIFY_LEVEL.
	/// </summary>
	private int m_AmplifyCnt = 1;

	public GameObject m_wgInfoBase;
	public GameObject m_objInfoPrefab;
	public UISprite m_spStone; //진화석
	public UISprite m_spProtectTicket; //증폭보호티켓
	public UILabel m_lpStoneValue; //-- 진화석 수
	public UILabel m_lpTicketValue; //-- 보호티켓 수

	public void Awake()
	{
		// When both the container and the prefab are set, a new info widget is created under
		// m_wgInfoBase. m_itemInfo is then replaced by that widget's NUpdateItemInfo component,
		// and becomes null if the prefab has none.
		if (m_wgInfoBase != null && m_objInfoPrefab != null)
		{
			GameObject Infoobj = NGUITools.AddChild(m_wgInfoBase, m_objInfoPrefab);
			if(Infoobj != null)
			{
				m_itemInfo = Infoobj.GetComponent<NUpdateItemInfo>();	
			}
		}
	}

	/// <summary>
	/// 정보 초기화
	/// </summary>
	public override void InitItemInfo()
	{
		// 아이템 정보 초기화
		base.InitItemInfo();

		// 아이템 옵션 정보 초기화
		if(m_TableOption != null)
		{
			// Rows are deactivated rather than destroyed, so UpdateByItemInst can take them back
			// with GetUnActiveChild.
			NGuiBase.UnActiveChild(m_TableOption.transform);
		}

		if(m_lbCurrentState != null)
		{
			m_lbCurrentState.gameObject.SetActive(false);
		}

		if(m_lbNextState != null)
		{
			m_lbNextState.gameObject.SetActive(false);
		}

		if(m_btnAwaken != null)
		{
			m_btnAwaken.gameObject.SetActive(false);
		}
		if(m_btnAmplify != null)
		{
			m_btnAmplify.gameObject.SetActive(false);
		}
		if(m_btnAbilityConvert != null)
		{
			m_btnAbilityConvert.gameObject.SetActive(false);
		}
		// The ability labels stay hidden unless the current step in UpdateByItemInst turns them
		// on; every element is dereferenced, so none may be null.
		if(m_lbCurrentAbility != null)
		{
			for(int i = 0; i < m_lbCurrentAbility.Length; ++i)
			{
				m_lbCurrentAbility[i].gameObject.SetActive(false);
			}
		}	
		if(m_lbNextAbility != null)
		{
			for(int i = 0; i < m_lbNextAbility.Length; ++i)
			{
				m_lbNextAbility[i].gameObject.SetActive(false);
			}
		}
	}
	void Start()
	{
	}
	public void OnDestroy()
	{		
	}

	/// <summary>
	/// Resetting first keeps widgets from a previous item from staying visible; everything below
	/// only re-enables what applies to the current item.
	/// </summary>
	protected override void UpdateByItemInst()
	{
		// 아이템 정보 초기화
		InitItemInfo();

		// 아이템 정보 갱신
		base.UpdateByItemInst();

		if (m_itemInfo != null)
		{
			// Passes the same instance to the info widget created in Awake.
			m_itemInfo.Item_Inst = mItemInst;
		}

		// Maximum added buffs is grade minus 2; for example, grade 5 allows 3 and grade 2 allows
		// none.
		m_Max_Opt_Cnt = mItemInst.GetItemGrade() - 2;

		// A null buff list counts as zero added buffs.
		if (mItemInst.BaseInfo.buffs == null)
		{
			m_AddBuffCnt = 0;
		}
		else
		{
			m_AddBuffCnt = mItemInst.BaseInfo.buffs.Count;
		}

		m_AmplifyCnt = mItemInst.GetItemAmplify();

		// 가격 정보 초기화
		if (m_lbConvertStoneCost != null)
		{
			// The cost labels are blanked here and filled again at the end of this method.
			m_lbConvertStoneCost.text = string.Empty;
		}

		if (m_lbAwakenStoneCost != null)
		{
			m_lbAwakenStoneCost.text = string.Empty;
		}

		if (m_lbAmplyStoneCost != null)
		{
			m_lbAmplyStoneCost.text = string.Empty;
		}

		if (m_lbConvertGoldCost != null)
		{
			m_lbConvertGoldCost.text = string.Empty;
		}

		if (m_lbAwakenGoldCost != null)
		{
			m_lbAwakenGoldCost.text = string.Empty;
		}

		if (m_lbAmplyGoldCost != null)
		{
			m_lbAmplyGoldCost.text = string.Empty;
		}

		// 버튼의 보여짐 상태
		if (m_btnAwaken != null)
		{            
			// Visibility follows the raw count. Below the maximum the add button shows; at or
			// above it the amplify button shows; reroll shows once any buff exists. With a maximum
			// of 3, a count of 1 shows add and reroll, and a count of 3 shows amplify and reroll.
			m_btnAwaken.gameObject.SetActive(m_AddBuffCnt < m_Max_Opt_Cnt);
		}
		if (m_btnAmplify != null)
		{
			m_btnAmplify.gameObject.SetActive(m_AddBuffCnt >= m_Max_Opt_Cnt);
		}
		if (m_btnAbilityConvert != null)
		{
			m_btnAbilityConvert.gameObject.SetActive(m_AddBuffCnt > 0);
		}

		// This call can lower m_AddBuffCnt and m_AmplifyCnt, so everything after it, including the
		// cost labels, uses the lowered values.
		AWAKEN_ITME_STATE state = GetCurrentAwakenItemState(m_AddBuffCnt, m_AmplifyCnt);

		switch (state)
		{
			// SetButton only toggles isEnabled; whether the button is visible was decided above.
			case AWAKEN_ITME_STATE.AIS_AWAKEN:
				SetButton(m_btnAwaken, true);
				break;
			case AWAKEN_ITME_STATE.AIS_AMPLIFY:
			case AWAKEN_ITME_STATE.AIS_ABILITYCONVERT:
				// At the level cap the amplify button stays visible but disabled.
				if (m_AmplifyCnt < NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAX_AMPLIFY_LEVEL)
				{
					SetButton(m_btnAmplify, true);
				}
				else
				{
					SetButton(m_btnAmplify, false);
				}
				// In these two states m_AddBuffCnt was just set to m_Max_Opt_Cnt, so this branch
				// enables reroll.
				if (m_AddBuffCnt == m_Max_Opt_Cnt)
				{
					SetButton(m_btnAbilityConvert, true);
				}
				break;
		}
		// 아이템 옵션 정보 초기화
		if (m_TableOption != null && m_PrefabOption != null)
		{
			NGuiBase.UnActiveChild(m_TableOption.transform);

			// Enhance level, amplify level and random amplification factor for the option rows,
			// read from the instance.
			float fRandAmp = 1.0f;
			int enhanceVal = 0;
			int amplify = 0;
			// 아이템 강화수치
			if (mItemInst != null)
			{
				enhanceVal = mItemInst.GetItemEnhance();
				amplify = mItemInst.GetItemAmplify();
				fRandAmp = mItemInst.GetRandAmp();
			}
			if (mItemData.m_BuffList != null)
			{
				// Base buffs from the item data come first; they use the enhance level and an
				// amplify of 0.
				foreach (NBuffData buff in mItemData.m_BuffList)
				{
					if (buff == null) continue;

					// Reuses a hidden row if one is left, otherwise instantiates the prefab under
					// the table; added buffs and the skill row follow the same pattern.
					GameObject obj = NGuiBase.GetUnActiveChild(m_TableOption.transform);
					if (obj == null)
					{
						obj = NGuiBase.AddChild(m_TableOption.gameObject, m_PrefabOption, false);
					}
					if (obj != null)
					{
						NItemOptDescGui itemOptDesc = obj.GetComponent<NItemOptDescGui>();
						if (itemOptDesc != null)
						{
							StartCoroutine(itemOptDesc.UpdateItemOptDescGuiCo(buff, fRandAmp, enhanceVal, 0, 1, 0));
						}
					}
				}
			}
			// Added buffs follow, looked up by buffIdx and shown with the item's amplify level and
			// no enhance; an id without buff data gets no row.
			for (int i = 0; i < m_AddBuffCnt; ++i)
			{
				NBuffData data = NDataManager.sm_Instance.FindBuffData(mItemInst.BaseInfo.buffs[i].buffIdx);
				if (data != null)
				{
					GameObject obj = NGuiBase.GetUnActiveChild(m_TableOption.transform);
					if (obj == null)
					{
						obj = NGuiBase.AddChild(m_TableOption.gameObject, m_PrefabOption, false);
					}
					if (obj != null)
					{
						NItemOptDescGui itemOptDesc = obj.GetComponent<NItemOptDescGui>();
						if (itemOptDesc != null)
						{
							StartCoroutine(itemOptDesc.UpdateItemOptDescGuiCo(data, fRandAmp, 0, amplify, 1, 1));
						}
					}
				}
			}
			// 스킬정보 갱신
			if (mItemData.m_SkillData != null && mItemData.m_ItemType != NItemType.DevilCrystal)
			{
				// The skill description row comes last and is skipped for DevilCrystal items.
				GameObject obj = NGuiBase.GetUnActiveChild(m_TableOption.transform);
				if (obj == null)
				{
					obj = NGuiBase.AddChild(m_TableOption.gameObject, m_PrefabOption, false);
				}
				if (obj != null)
				{
					int iSkillLevel = 1;
					if (mItemInst != null)
					{
						iSkillLevel += mItemInst.GetItemEnhance();   // 스킬레벨 = 1 + 강화치
					}
					NItemOptDescGui itemOptDesc = obj.GetComponent<NItemOptDescGui>();
					if (itemOptDesc != null && itemOptDesc.m_txItemOptDesc != null)
					{
						// This row's text is set directly instead of through the coroutine used
						// for buff rows.
						itemOptDesc.m_txItemOptDesc.text = mItemData.m_SkillData.GetSkillDesc(null, iSkillLevel);
					}
				}
			}

			// Lays out the rows only after all of them are active, then moves the scroll view back
			// to its start.
			m_TableOption.Reposition();
			if (m_ScrollViewOption != null)
			{
				m_ScrollViewOption.ResetPosition();
			}
		}

		if (m_AddBuffCnt >= 0)
		{
			m_lbCurrentState.gameObject.SetActive(true);

			// In this block enhanceVal stays 0 and amplify stays 1; only fRandAmp comes from the
			// instance.
			float fRandAmp = 1.0f;
			int enhanceVal = 0;
			int amplify = 1;

			int currentAmplify = 0;
			int nextAmplify = 0;

			// 아이템 강화수치
			if (mItemInst != null)
			{
				fRandAmp = mItemInst.GetRandAmp();
			}

			// The ability text depends on the step reported by NpanelAwakenItemGui.sm_Instance,
			// which is dereferenced here, so the panel must exist.
			switch (NpanelAwakenItemGui.sm_Instance.EnhanceStep)
			{
				case NpanelAwakenItemGui.ENHANCE_STEP.STEP_NONE:
					// With no operation in progress, Amplify_0004 receives count and maximum (for
					// example 2 and 3), and each added buff is shown in green at the current
					// amplify level.
					m_lbCurrentState.text = string.Format(NUtil.Localize("Amplify_0004"), m_AddBuffCnt, m_Max_Opt_Cnt);
					int i = 0;
					currentAmplify = m_AmplifyCnt;
					for (i = 0; i < m_AddBuffCnt; ++i)
					{
						m_lbCurrentAbility[i].gameObject.SetActive(true);
						NBuffData buffData = NDataManager.sm_Instance.FindBuffData(mItemInst.BaseInfo.buffs[i].buffIdx);

						if (buffData != null)
						{
							m_lbCurrentAbility[i].text = NDataManager.sm_Instance.GetItemBuffText(buffData, fRandAmp, enhanceVal, currentAmplify, amplify, 1, "[00FF00]");
						}
						else
						{
							m_lbCurrentAbility[i].text = "NotExistBuff";
						}
					}
					break;
				// After a reroll, the left column shows the buffs of the panel's m_oldBuffList
				// item and the right column shows the instance's buffs, both at the current
				// amplify level.
				case NpanelAwakenItemGui.ENHANCE_STEP.STEP_ABILTYCONVERT:
					if (m_lbNextState)
					{
						m_lbNextState.gameObject.SetActive(true);
					}
					m_lbCurrentState.text = NUtil.Localize("Amplify_0006");
					m_lbNextState.text = NUtil.Localize("Amplify_0007");
					int j = 0;
					int k = 0;
					currentAmplify = m_AmplifyCnt;

					for (j = 0; j < m_AddBuffCnt; ++j)
					{
						bool isSuccess = false;
						NBuffData oldData = null;
						NBuffData newData = null;
						string strText = string.Empty;
						// An old entry past the old list's length, or one without buff data, shows
						// NotExistBuff.
						if (NpanelAwakenItemGui.sm_Instance.m_oldBuffList != null && NpanelAwakenItemGui.sm_Instance.m_oldBuffList.BaseInfo != null && NpanelAwakenItemGui.sm_Instance.m_oldBuffList.BaseInfo.buffs.Count > j)
						{
							oldData = NDataManager.sm_Instance.FindBuffData(NpanelAwakenItemGui.sm_Instance.m_oldBuffList.BaseInfo.buffs[j].buffIdx);
						}
						newData = NDataManager.sm_Instance.FindBuffData(mItemInst.BaseInfo.buffs[j].buffIdx);
						// When CheckBuffInfo returns false for the new buff, a red colour tag is
						// appended after its green text.
						isSuccess = NpanelAwakenItemGui.sm_Instance.CheckBuffInfo(mItemInst.BaseInfo.buffs[j]);

						// 이전 버프 정보
						m_lbCurrentAbility[j].gameObject.SetActive(true);
						if (oldData != null)
						{
							m_lbCurrentAbility[j].text = NDataManager.sm_Instance.GetItemBuffText(oldData, fRandAmp, enhanceVal, currentAmplify, amplify, 1, "[ffe5cc]");
						}
						else
						{
							m_lbCurrentAbility[j].text = "NotExistBuff";
						}

						// 이후 버프 정보
						m_lbNextAbility[k].gameObject.SetActive(true);
						if (newData != null)
						{
							strText = NDataManager.sm_Instance.GetItemBuffText(newData, fRandAmp, enhanceVal, currentAmplify, amplify, 1, "[00FF00]");
							if (isSuccess == false)
							{
								m_lbNextAbility[k].text = string.Format("{0}[ff0000]", strText);
							}
							else
							{
								m_lbNextAbility[k].text = strText;
							}
						}
						else
						{
							m_lbNextAbility[k].text = "NotExistBuff";
						}

						// k advances together with j, so both columns use the same index.
						k++;
					}
					break;
				case NpanelAwakenItemGui.ENHANCE_STEP.STEP_AMPLIFY:
					if (m_lbNextState)
					{
						m_lbNextState.gameObject.SetActive(true);
					}
					// When m_bAmplify is set, current is taken as one below m_AmplifyCnt and next
					// as m_AmplifyCnt; for example, m_AmplifyCnt 3 shows 2 then 3.
					if (NpanelAwakenItemGui.sm_Instance.m_bAmplify)
					{
						m_lbCurrentState.text = NUtil.Localize("Amplify_0008");
						if (m_AmplifyCnt < NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAX_AMPLIFY_LEVEL)
						{
							m_lbNextState.text = NUtil.Localize("Amplify_0009");
						}
						else
						{
							m_lbNextState.text = NUtil.Localize("Amplify_0010");
						}

						currentAmplify = m_AmplifyCnt - 1;
						nextAmplify = m_AmplifyCnt;
					}
					else
					{
						// Otherwise the current level comes from m_oldBuffList when it is present
						// (falling back to m_AmplifyCnt), and the next level is derived from it.
						m_lbCurrentState.text = NUtil.Localize("Amplify_0039");
						m_lbNextState.text = NUtil.Localize("Amplify_0040");

						currentAmplify = m_AmplifyCnt;
						if (NpanelAwakenItemGui.sm_Instance != null)
						{
							if (NpanelAwakenItemGui.sm_Instance.m_oldBuffList != null)
							{
								currentAmplify = NpanelAwakenItemGui.sm_Instance.m_oldBuffList.GetItemAmplify();
							}
						}

						// With protection the level is kept. Without it, m_amplifyType 0 keeps the
						// level; 1 lowers it by one with a floor of 0 (2 gives 1, 0 gives 0); 2
						// resets it to 0. Any other value leaves nextAmplify at its initial 0.
						if (NpanelAwakenItemGui.sm_Instance.m_isProtection)
						{
							nextAmplify = currentAmplify;
						}
						else
						{
							switch (NpanelAwakenItemGui.sm_Instance.m_amplifyType)
							{
								case 0:
									nextAmplify = currentAmplify;
									break;
								case 1:
									nextAmplify = currentAmplify - 1;
									if (nextAmplify <= 0)
									{
										nextAmplify = 0;
									}
									break;
								case 2:
									nextAmplify = 0;
									break;
							};
						}                        
					}

					int buffIndex = 0;
					for (int n = 0; n < m_AddBuffCnt; ++n)
					{
						NBuffData buffData = null;
						string strText = string.Empty;

						buffData = NDataManager.sm_Instance.FindBuffData(mItemInst.BaseInfo.buffs[buffIndex].buffIdx);
						if (buffData != null && m_lbCurrentAbility[buffIndex] != null && m_lbNextAbility[buffIndex] != null)
						{
							m_lbCurrentAbility[buffIndex].gameObject.SetActive(true);
							m_lbNextAbility[buffIndex].gameObject.SetActive(true);
							m_lbCurrentAbility[buffIndex].text = NDataManager.sm_Instance.GetItemBuffText(buffData, fRandAmp, enhanceVal, currentAmplify, amplify, 1, "[ffe5cc]");
							if (NpanelAwakenItemGui.sm_Instance.m_bAmplify == false)
							{
								// Here the next text is red; in the other branch it is green with
								// a red tag appended.
								strText = NDataManager.sm_Instance.GetItemBuffText(buffData, fRandAmp, enhanceVal, nextAmplify, amplify, 1, "[ff0000]");
							}
							else
							{
								strText = string.Format("{0}[ff0000]",
									NDataManager.sm_Instance.GetItemBuffText(buffData, fRandAmp, enhanceVal, nextAmplify, amplify, 1, "[00ff00]"));
							}

							m_lbNextAbility[buffIndex].text = strText;

							buffIndex++;
						}
					}
					break;
			}
		}

		// 아이템 진화석
		NItemData itemData = NDataManager.sm_Instance.FindItemDataByType(NItemType.MaterialAmplify);


		// 아이템 진화석 . 보유량
		if (m_spStone && NItemInven.sm_Instance)
		{
			// itemData is the amplify material found by type; it supplies this stone icon, the
			// owned count and the three cost sprites below.
			m_spStone.atlas = itemData.GetItemAtlas();
			m_spStone.spriteName = itemData.GetItemSpriteName();

			int stoneCount = NItemInven.sm_Instance.GetHaveItemCount(itemData.m_ItemIndex);
			if (m_lpStoneValue)
			{
				// The #,### format turns 0 into an empty string, hence the explicit "0"; 12345
				// becomes 12,345.
				if (stoneCount > 0)
				{
					m_lpStoneValue.text = string.Format("{0:#,###}", stoneCount);
				}
				else
				{
					m_lpStoneValue.text = "0";
				}
			}
		}

		// 아이템 보호티켓 . 보유량
		if (m_spProtectTicket && NItemInven.sm_Instance)
		{
			// The protection ticket's icon and owned count follow the same pattern as the stone.
			NItemData protectTicket = NDataManager.sm_Instance.FindItemDataByType(NItemType.BrokeAmplifyProtect);
			m_spProtectTicket.atlas = protectTicket.GetItemAtlas();
			m_spProtectTicket.spriteName = protectTicket.GetItemSpriteName();

			int ProtectTickCount = NItemInven.sm_Instance.GetHaveItemCount(protectTicket.m_ItemIndex);
			if (m_lpTicketValue)
			{
				if (ProtectTickCount > 0)
				{
					m_lpTicketValue.text = string.Format("{0:#,###}", ProtectTickCount);
				}
				else
				{
					m_lpTicketValue.text = "0";
				}
			}
		}

		// 비용 표시
		if (m_spConvertStone != null)
		{
			m_spConvertStone.atlas = itemData.GetItemAtlas();
			m_spConvertStone.spriteName = itemData.GetItemSpriteName();
		}

		if (m_spAwakenStone != null)
		{
			m_spAwakenStone.atlas = itemData.GetItemAtlas();
			m_spAwakenStone.spriteName = itemData.GetItemSpriteName();
		}

		if (m_spAmplyStone != null)
		{
			m_spAmplyStone.atlas = itemData.GetItemAtlas();
			m_spAmplyStone.spriteName = itemData.GetItemSpriteName();
		}

		// 비용 표시 (개수)
		if (m_lbConvertStoneCost != null)
		{
			// Every state's cost label is filled, whichever button is enabled, using the possibly
			// lowered counts.
			int stoneCost = GetStoneCost(AWAKEN_ITME_STATE.AIS_ABILITYCONVERT, m_AddBuffCnt, m_AmplifyCnt);

			if (stoneCost > 0)
			{
				m_lbConvertStoneCost.text = string.Format("{0:#,###}", stoneCost);
			}
			else
			{
				m_lbConvertStoneCost.text = "0";
			}
		}

		if (m_lbAwakenStoneCost != null)
		{
			int stoneCost = GetStoneCost(AWAKEN_ITME_STATE.AIS_AWAKEN, m_AddBuffCnt, m_AmplifyCnt);

			if (stoneCost > 0)
			{
				m_lbAwakenStoneCost.text = string.Format("{0:#,###}", stoneCost);
			}
			else
			{
				m_lbAwakenStoneCost.text = "0";
			}
		}

		if (m_lbAmplyStoneCost != null)
		{
			int stoneCost = GetStoneCost(AWAKEN_ITME_STATE.AIS_AMPLIFY, m_AddBuffCnt, m_AmplifyCnt);

			if (stoneCost > 0)
			{
				m_lbAmplyStoneCost.text = string.Format("{0:#,###}", stoneCost);
			}
			else
			{
				m_lbAmplyStoneCost.text = "0";
			}
		}

		// 비용 표시 (골드)
		if (m_lbConvertGoldCost != null)
		{
			int goldCost = GetGoldCost(AWAKEN_ITME_STATE.AIS_ABILITYCONVERT, m_AddBuffCnt, m_AmplifyCnt);
			if (goldCost > 0)
			{
				m_lbConvertGoldCost.text = string.Format("{0:#,###}", goldCost);
			}
			else
			{
				m_lbConvertGoldCost.text = "0";
			}
		}

		if (m_lbAwakenGoldCost != null)
		{
			int goldCost = GetGoldCost(AWAKEN_ITME_STATE.AIS_AWAKEN, m_AddBuffCnt, m_AmplifyCnt);
			if (goldCost > 0)
			{
				m_lbAwakenGoldCost.text = string.Format("{0:#,###}", goldCost);
			}
			else
			{
				m_lbAwakenGoldCost.text = "0";
			}
		}

		if (m_lbAmplyGoldCost != null)
		{
			int goldCost = GetGoldCost(AWAKEN_ITME_STATE.AIS_AMPLIFY, m_AddBuffCnt, m_AmplifyCnt);
			if (goldCost > 0)
			{
				m_lbAmplyGoldCost.text = string.Format("{0:#,###}", goldCost);
			}
			else
			{
				m_lbAmplyGoldCost.text = "0";
			}
		}
	}

	// 현재 아이템의 상태를 판단해서 리턴
	public AWAKEN_ITME_STATE GetCurrentAwakenItemState(int buffCnt, int enhance)
	{
		// Returns AIS_AWAKEN while buffCnt is below the maximum. Otherwise it sets m_AddBuffCnt to
		// the maximum and returns AIS_AMPLIFY. When m_AmplifyCnt is positive and enhance has
		// reached the cap, it sets m_AmplifyCnt to the cap and returns AIS_ABILITYCONVERT instead.
		// For example, a maximum of 3, 3 buffs and a capped level give AIS_ABILITYCONVERT.
		AWAKEN_ITME_STATE state = AWAKEN_ITME_STATE.AIS_AWAKEN;

		if (buffCnt < m_Max_Opt_Cnt)
		{
			return state;
		}
		else  // 증폭, 능력치 변경
		{
			// This changes the field, not just the parameter; later labels and costs read the
			// lowered count.
			m_AddBuffCnt = m_Max_Opt_Cnt;
			state = AWAKEN_ITME_STATE.AIS_AMPLIFY;
		}

		if((state == AWAKEN_ITME_STATE.AIS_AMPLIFY) && (m_AmplifyCnt > 0))
		{
			if (enhance >= NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAX_AMPLIFY_LEVEL)
			{
				m_AmplifyCnt = NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAX_AMPLIFY_LEVEL;
				state = AWAKEN_ITME_STATE.AIS_ABILITYCONVERT;
				return state;
			}
			// if 증폭수치가 기준량 보다 적다면
			else
			{
				return state;
			}
		}
		else
		{
			return state;
		}
	}

	#region 버튼 클릭 처리 (Awaken:진화시키기, _ItemAmplify:증폭시키기, ItemAbilityConvert:능력치변경)
	/// <summary>
	/// 아이템 버프 진화
	/// </summary>
	public void OnClick_Awaken()
	{
		// Ignored while the amplify protection dialog is open.
		if (NItemAmplifyProtectionGui.sm_Instance != null)		
			return;
		if (!CostCheck(GetStoneCost(AWAKEN_ITME_STATE.AIS_AWAKEN, m_AddBuffCnt, m_AmplifyCnt)))
		{
			return;
		}

		// The Yes callback is bound by method name, so SendItemAwaken must keep that name.
		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Amplify_YesNo_Ability_Enchant"), new NEventDelegate(this, "SendItemAwaken"), null);
	}

	public void SendItemAwaken()
	{
		// Gold is checked only after confirmation; when gold is short, the exchange dialog
		// receives this method's name as its callback.
		int goldCost = GetGoldCost(AWAKEN_ITME_STATE.AIS_AWAKEN, m_AddBuffCnt, m_AmplifyCnt);
		if (!NUserInstance.CheckWealthBalance(WealthType.Gold, goldCost))
		{
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)goldCost, this, "SendItemAwaken");
			return;
		}

		List<NetUseMaterial> useMaterialList = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.MaterialAmplify, GetStoneCost(AWAKEN_ITME_STATE.AIS_AWAKEN, m_AddBuffCnt, m_AmplifyCnt));
		if (NSession.sm_Session != null)
		{
			// The coroutine runs on the session object, so it does not depend on this component
			// staying active.
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemAwaken(mItemInst, useMaterialList));
		}
	}

	/// <summary>
	/// 아이템 버프 증폭
	/// </summary>
	public void OnClick_Amplify()
	{
		// Unlike the other two handlers, this one is guarded by an open Yes/No box.
		if (NMessageBoxYesNo.sm_Instance != null)
			return;
		if (!CostCheck(GetStoneCost(AWAKEN_ITME_STATE.AIS_AMPLIFY, m_AddBuffCnt, m_AmplifyCnt)))
		{
			return;
		}

		int goldCost = GetGoldCost(AWAKEN_ITME_STATE.AIS_AMPLIFY, m_AddBuffCnt, m_AmplifyCnt);
		if (!NUserInstance.CheckWealthBalance(WealthType.Gold, goldCost))
		{
			// The exchange dialog receives OnClick_Amplify by name, so renaming this handler
			// requires changing the string.
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)goldCost, this, "OnClick_Amplify");
			return;
		}

		// The level cap is checked after both cost checks and is shown as an Amplify_0010 notice.
		if (m_AmplifyCnt >= NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAX_AMPLIFY_LEVEL)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Amplify_0010"), null);
			return;
		}

		List<NetUseMaterial> useMaterialList = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.MaterialAmplify, GetStoneCost(AWAKEN_ITME_STATE.AIS_AMPLIFY, m_AddBuffCnt, m_AmplifyCnt));

		// No request is sent here; the instance and materials go to the protection check dialog
		// loaded from this bundle path.
		GameObject dialog = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelAmplifyCheckGuiPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
		NItemAmplifyProtectionGui amplifyPanel = dialog.GetComponent<NItemAmplifyProtectionGui>();
		if (amplifyPanel != null)
		{
			StartCoroutine(amplifyPanel.Load_Gui(mItemInst, useMaterialList));
		}
	}

	/// <summary>
	/// 아이템 버프 변경
	/// </summary>
	public void OnClick_AbilityConvert()
	{
		if (NItemAmplifyProtectionGui.sm_Instance != null)
			return;

		if (!CostCheck(GetStoneCost(AWAKEN_ITME_STATE.AIS_ABILITYCONVERT, m_AddBuffCnt, m_AmplifyCnt)))
		{
			return;
		}

		// Same flow as awaken: confirm first, then call SendAbilityConvert by name.
		NMessageBoxYesNo.OpenMessageBoxYesNo(NUtil.Localize("Message_Amplify_YesNo_Ability_Convert"), new NEventDelegate(this, "SendAbilityConvert"), null);
	}

	public void SendAbilityConvert()
	{
		int goldCost = GetGoldCost(AWAKEN_ITME_STATE.AIS_ABILITYCONVERT, m_AddBuffCnt, m_AmplifyCnt);
		if (!NUserInstance.CheckWealthBalance(WealthType.Gold, goldCost))
		{
			// The exchange callback names this method, so the name must stay in step with the
			// string.
			NExchangeWealthDlg.OpenMessageBox(WealthType.Ruby, WealthType.Gold, (uint)goldCost, this, "SendAbilityConvert");
			return;
		}

		List<NetUseMaterial> useMaterialList = NItemInven.sm_Instance.GetNetUseMaterials(NItemType.MaterialAmplify, GetStoneCost(AWAKEN_ITME_STATE.AIS_ABILITYCONVERT, m_AddBuffCnt, m_AmplifyCnt));
		if (NSession.sm_Session != null)
		{
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_ItemBuffChange(mItemInst, useMaterialList));
		}
	}
	#endregion

	public void SetButton(UIButton btn, bool isAct)
	{
		// Only toggles enabled state; btn is dereferenced without a check.
		btn.isEnabled = isAct;
	}

	public int GetGoldCost(AWAKEN_ITME_STATE state, int buffCnt, int amplifyLevel)
	{
		// Awaken costs (buffCnt + 2) × factor, reroll costs buffCnt × factor, and amplify costs
		// (level + 1) × factor; 1 buff gives 3× the make factor for awaken. Reroll with no buffs
		// costs 0, and negative results become 0.
		int cost = 0;
		switch (state)
		{
			case AWAKEN_ITME_STATE.AIS_AWAKEN:
				cost = (1 + (buffCnt + 1)) * ((int)NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAKE_FACTOR_GOLD);
				break;
			case AWAKEN_ITME_STATE.AIS_ABILITYCONVERT:
				cost = (buffCnt) * ((int)NConstantsCS.ItemBuffAwaken.ITEM_BUFF_CHANGE_FACTOR_GOLD);
				break;
			case AWAKEN_ITME_STATE.AIS_AMPLIFY:
				cost = (1 + amplifyLevel) * ((int)NConstantsCS.ItemBuffAwaken.ITEM_BUFF_AMPLIFY_LEVEL_UP_GOLD);
				break;
		}

		// 마이너스값 리턴되지 않도록
		if (cost < 0)
		{
			cost = 0;
		}

		return cost;
	}

	public int GetStoneCost(AWAKEN_ITME_STATE state, int buffCnt, int amplifyLevel)
	{
		// Awaken costs (buffCnt + 1) × factor, one multiple fewer than gold, so 1 buff gives 2×.
		// Reroll costs buffCnt × factor and amplify costs (level + 1) × factor.
		int cost = 0;
		switch (state)
		{
			case AWAKEN_ITME_STATE.AIS_AWAKEN:
				cost = (1 + buffCnt) * ((int)NConstantsCS.ItemBuffAwaken.ITEM_BUFF_MAKE_FACTOR_STONE);
				break;
			case AWAKEN_ITME_STATE.AIS_ABILITYCONVERT:
				cost = (buffCnt) * ((int)NConstantsCS.ItemBuffAwaken.ITEM_BUFF_CHANGE_FACTOR_STONE);
				break;
			case AWAKEN_ITME_STATE.AIS_AMPLIFY:
				cost = (1 + amplifyLevel) * ((int)NConstantsCS.ItemBuffAwaken.ITEM_BUFF_AMPLIFY_LEVEL_UP_STONE);
				break;
		}

		// 마이너스값 리턴되지 않도록
		if (cost < 0)
		{
			cost = 0;
		}

		return cost;
	}

	public bool CostCheck(int stoneCost)
	{
		// Returns false without a popup when either singleton is missing.
		if (NUserInstance.sm_Instance == null)
			return false;

		if (NItemInven.sm_Instance == null)
		{
			return false;
		}
		// Counts the owned MaterialAmplify items; when they are fewer than stoneCost, opens the
		// panel's popup with code 2 and returns false.
		int stells = NItemInven.sm_Instance.GetItemInstCountByType(NItemType.MaterialAmplify, 0);
		
		if(stells < stoneCost)
		{
			NpanelAwakenItemGui.sm_Instance.AwakenItemPopupMessage(2, 0);
			return false;
		}

		return true;
	}

	#region 상점 이동 버튼
	public void Onclick_GoShop()
	{
		// Sets the shop to open on the ticket page. An existing shop root is refreshed; otherwise
		// the session's target stage is switched to the shop and loaded.
		NShopInven.sm_Instance.TryShopPage = NShopPage.ShopPage_Ticket;
		if (NSceneShopRootGui.m_Instance != null)
			NSceneShopRootGui.m_Instance.UpdateSceneShopRootGui();
		else if (NManagerBase.sm_BaseInstance != null)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
	}
	#endregion
}
