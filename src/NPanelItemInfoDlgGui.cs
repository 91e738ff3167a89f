/*
 * Shows a detail dialog for one item, either an owned NItemInstance or a bare NItemData record,
 * and decides which action buttons appear for it. Start builds the NUpdateItemInfo child from a
 * prefab and hands it the option table, scroll view and description label. Each update passes the
 * item to that child, fills price, name, description and period labels here, and sets button
 * visibility from the item's kind and the session's current scene stage. Button handlers pass the
 * stored item to the base class's Try_ methods. A static field points at the live dialog and is
 * cleared on both close paths.
 */
using UnityEngine;
using System.Collections;

public class NPanelItemInfoDlgGui : NPanelItemInfoBaseGui
{
	/// <summary>
	/// Set in Awake and cleared in Close and OnNotify_Close, so it is non-null only while a dialog
	/// is alive and reachable from other code.
	/// </summary>
	public static NPanelItemInfoDlgGui		sm_NPanelItemInfoDlgGui = null;

	/// <summary>
	/// Only the instance overload of UpdatePanelItemInfoDlg assigns this pair; the data overload
	/// leaves both as they were.
	/// </summary>
	protected NItemData						m_ItemData = null;
	protected NItemInstance					m_ItemInst = null;	

	// Inspector Values - Compose - Start
	public NUpdateItemInfo					mNUpdateItemInfo = null;				// ItemData, SkillTable Display

	public UITable							m_TableOption = null;
	public UIScrollView						m_ScrollViewOption = null;
	public GameObject						m_PrefabOption = null;
	
	public UIGrid							m_btnGrid = null;
	
	public UIButton							m_btnCombine = null;
	public UIButton							m_btnEnhance = null;
	public UIButton							m_btnAwaken = null;
	public UIButton							m_btnSell = null;
	public UIButton							m_btnEquip = null;
	public UIButton							m_btnUnEquip = null;
	public UIButton							m_btnCollect = null;
	public UIButton							m_btnLock = null;
	public UISprite							m_spLock = null;
	public UISprite							m_spUnLock = null;
	
	/// <summary>
	/// When true, both update methods stop after name and description and hide every action button
	/// through HideButton.
	/// </summary>
	public bool								m_HideButton = false;

	public UILabel							m_TxItemName = null;
	public UILabel							m_TxEquipLabel = null;
	public UILabel							m_TxUnEquipLabel = null;

	public UISprite							m_SpEquip = null;
	public UISprite							m_SpUnEquip = null;
	
	public UISprite							m_SpDevil = null;
	public UISprite							m_SpUnDevil = null;

	public GameObject						m_RootSellPrice = null;
	public UILabel							m_TxItemSell = null;

	/// <summary>
	/// These two flags are computed by the instance update and kept so that HideButton(false) can
	/// restore the enhance and awaken buttons to their last computed visibility.
	/// </summary>
	private bool isEbutton = false;
	private bool isMbutton = false;

	//기간제.
	public GameObject						m_objPeriodFrame = null;
	public GameObject						m_objPeriodTime = null;
	public UILabel							m_lbPeriodTime = null;

	/// <summary>
	/// m_bPeriod stays true only while a timed item has seconds left. UpdatePriodTime compares
	/// m_PeriodTime with a fresh reading so it redraws only when the value changes.
	/// </summary>
	protected bool							m_bPeriod = false;
	protected double						m_PeriodTime = 0.0f;

	//아이템 사용버튼.
	public GameObject						m_objItemBoxUse = null;
	
	public GameObject						m_wgInfoBase = null;
	public GameObject						m_objInfoPrefab = null;

	//악마결약 버튼.
	public GameObject						m_devilContact;
	public GameObject						m_devilCancellation;
	public UILabel							m_devilContactPrice;
	public UILabel							m_devilCancellationPrice;

	//아이템 쿨타임
	public GameObject						m_ItemCoolObj = null;
	public UILabel							m_TxItemCool = null;

	/// <summary>
	/// The instance coroutine resets this to false before it waits.
	/// </summary>
	[HideInInspector]
	public bool								m_bCompareDlg;

	public UILabel							m_ItemDesc = null;
	public GameObject						m_DevilDesc = null;
	// Inspector Values - Compose - End
#region MonoBehaviour
	public override void Awake()
	{
		base.Awake();
		sm_NPanelItemInfoDlgGui = this;
	}

	override protected void Start() 
	{
		base.Start();

		// Object Init - Start
		if (m_wgInfoBase != null && m_objInfoPrefab != null)
		{
			// When both the parent and the prefab are set, the new child's component replaces any
			// inspector-assigned mNUpdateItemInfo, even if GetComponent finds none.
			GameObject objInfo = NGUITools.AddChild(m_wgInfoBase, m_objInfoPrefab);
			if (objInfo != null)
			{
				mNUpdateItemInfo = objInfo.GetComponent<NUpdateItemInfo>();
				if (mNUpdateItemInfo != null)
				{
					mNUpdateItemInfo.m_TxItemSkillDesc = m_ItemDesc;
				}
			}
		}

		// The option table, scroll view and prefab go to whichever component ended up assigned
		// above.
		if (mNUpdateItemInfo != null)
		{
			mNUpdateItemInfo.m_TableOption = m_TableOption;
			mNUpdateItemInfo.m_ScrollViewOption = m_ScrollViewOption;
			mNUpdateItemInfo.m_PrefabOption = m_PrefabOption;
		}
		
		// The period frame, use box, timer, contract panels, cooldown row and crystal text all
		// start hidden. The update methods turn them back on for items that need them.
		SetPeriodBox(false);
		if (m_objItemBoxUse != null)
		{
			m_objItemBoxUse.SetActive(false);
		}

		if (m_objPeriodTime) m_objPeriodTime.SetActive(false);
		if (m_devilContact) m_devilContact.SetActive(false);
		if (m_devilCancellation) m_devilCancellation.SetActive(false);
		if (m_ItemCoolObj) m_ItemCoolObj.SetActive(false);
		if (m_DevilDesc) m_DevilDesc.SetActive(false);

		// Object Init - End
	}

	protected override void OnDestroy()
	{
		// After the base teardown, the info component is told to show its period time again. This
		// undoes the ShowPeriodTime(false) that every update applies.
		base.OnDestroy();

		//기간 만료 popup을 강제로 닫는 경우 팝업을 다시 연다.
		if (mNUpdateItemInfo) mNUpdateItemInfo.ShowPeriodTime(true);
	}
#endregion

	// Event & Button Control - Start

	public override void Close()
	{
		base.Close();

		sm_NPanelItemInfoDlgGui = null;
	}

	public override void OnNotify_Close()
	{
		base.OnNotify_Close();

		// 외부에서 Hide 상태에서 종료될 경우 sm_Gui가 NULL 처리가 안되어서 Re-Enter 문제 발생됨.
		sm_NPanelItemInfoDlgGui = null;
	}

	public void OnClick_Enhance()
	{
		Try_Enhance(m_ItemInst);
	}

	public void OnClick_Awaken()
	{
		Try_Awaken(m_ItemInst);
	}

	public void OnClick_Combine()
	{
		Try_Combine(m_ItemInst);
	}

	/// <summary>
	/// Reads the data held by the info component rather than m_ItemInst, so it works after a
	/// data-only update.
	/// </summary>
	public void OnClick_CombineByData()
	{
		if (mNUpdateItemInfo != null)
		{
			Try_CombineData(mNUpdateItemInfo.Item_Data);
		}
	}

	public void OnClick_Use()
	{
	}
	
	public void OnClick_Equip()
	{
		Try_Equip(m_ItemInst);
	}
	
	public void OnClick_UnEquip()
	{
		Try_UnEquip(m_ItemInst);
	}
	
	/// <summary>
	/// Count items open a quantity dialog and get the instance. Other items at or above
	/// ITEM_WARNING_GRADE ask for confirmation first. Lower grades sell at once.
	/// </summary>
	public void OnClick_Sell()
	{
		if (m_ItemInst == null || m_ItemInst.ItemData == null)
		{
			return;
		}

		if (m_ItemInst.ItemData.IsCountItem() == true)
		{
			// 소모성 아이템의 경우 SellCountDlg 등장
			if (NManagerBase.sm_BaseInstance != null)
			{
				GameObject objManager = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/item/NPanelItemSellCountGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
				if (objManager != null)
				{
					NPanelItemSellCountGui SellCountGui = objManager.GetComponent<NPanelItemSellCountGui>();
					if (SellCountGui != null)
					{
						SellCountGui.ItemInstance = m_ItemInst;
					}
				}
			}
		}
		else
		{
			if (m_ItemInst.ItemData.m_ItemGrade >= NConstants.ITEM_WARNING_GRADE)
			{
				// The box gets this object and the method name "OnItemSell" as a string, so
				// renaming OnItemSell breaks the confirmed sale.
				NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_Are_you_sell_over_grade"), this, "OnItemSell", null, string.Empty);  //팝업문구 분리요청에의한 수정
			}
			else
			{
				OnItemSell();
			}
		}
	}

	public void OnItemSell()
	{
		// The guard is repeated because this method is also entered from the confirmation box, not
		// only from OnClick_Sell.
		if (m_ItemInst == null || m_ItemInst.ItemData == null)
		{
			return;
		}
		Try_Sell(m_ItemInst);
	}

	public void OnClick_Collect()
	{
		// Priority runs stored data, then the info component's data, then the instance. After a
		// data-only update m_ItemData can be null while the component holds data, so the second
		// branch is taken.
		if (m_ItemData != null)
		{
			Try_Collect_Data(m_ItemData);
		}
		else if (mNUpdateItemInfo != null && mNUpdateItemInfo.Item_Data != null)
		{
			Try_Collect_Data(mNUpdateItemInfo.Item_Data);
		}
		else if (m_ItemInst != null)
		{
			Try_Collect_Inst(m_ItemInst);
		}
	}

	//사용자 아이템 기간 잠금 해제.
	public void OnClick_PeriodUnLock()
	{
		Try_PeriodUnLock(m_ItemInst);
	}

	public void OnClick_ItemBoxUse()
	{
		Try_ItemUse(m_ItemInst);
	}

	public void Onclick_ItemSwap()
	{
		Try_ItemSwap(m_ItemInst);
	}

	public void OnClick_ItemLock()
	{
		Try_ItemLock(m_ItemInst);
	}

	public void OnClick_OpenForum()
	{
		// Falls back to the info component's data when no item data is stored here.
		if (m_ItemData != null)
		{
			Try_OpenForum_Data(m_ItemData);
		}
		else if (mNUpdateItemInfo != null)
		{
			Try_OpenForum_Data(mNUpdateItemInfo.Item_Data);
		}
	}

	// Event & Button Control - End

	// Data Update - Start

	public IEnumerator UpdateItemDataCo(NItemData ItemData)
	{
		// A null argument logs an error and ends without touching the UI. Otherwise the fill waits
		// until the end of the frame.
		if (ItemData == null)
		{
			Debug.LogError("ItemData is null");
			yield break;
		}
		
		yield return new WaitForEndOfFrame();
		
		
		UpdatePanelItemInfoDlg(ItemData);
		
		yield return null;
	}

	public IEnumerator UpdatePanelItemInfoDlgCo(NItemInstance itemInst)
	{
		if (itemInst == null)
		{
			Debug.LogError("ItemInst is null");
			yield break;
		}
		
		// The compare flag is reset before the end-of-frame wait, then the instance overload does
		// the fill.
		m_bCompareDlg = false;
		yield return new WaitForEndOfFrame();
		UpdatePanelItemInfoDlg(itemInst);
		
		yield break;
	}

	/// <summary>
	/// Stores the instance and its data, fills the labels through the info component, then sets the
	/// flags for each button. These flags start from the item's kind, are adjusted by the scene
	/// stage, and are applied together near the end. The method finishes by refreshing the lock
	/// icon and repositioning the button grid.
	/// </summary>
	public virtual void UpdatePanelItemInfoDlg(NItemInstance itemInst)
	{
		m_ItemInst = itemInst;
		m_ItemData = m_ItemInst.ItemData;

		if (mNUpdateItemInfo)
		{
			mNUpdateItemInfo.Item_Inst = itemInst;
			mNUpdateItemInfo.ShowPeriodTime(false);

			int Price = 0;
			if (m_ItemInst != null)
			{
				Price = mNUpdateItemInfo.GetItemPriceValue();
			}

			if (m_RootSellPrice != null)
			{
				// 장비 강화재료 판매제한 기능, 소모성 아이템은 판매가격 요소가 없으므로 예외처리
				m_RootSellPrice.SetActive(((m_ItemData != null && m_ItemData.IsCountItem() == true) ? false : true));
			}

			if (m_TxItemSell != null)
			{
				// The price is converted with NEncoder.Int32ToStr before money formatting.
				m_TxItemSell.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(Price));
			}

			InitPeriod();
			UpdateUseBtn(itemInst);

			if (m_ItemDesc != null)
			{
				string desc = string.Empty;
				bool bShowDesc = false;

				// For a crystal, the skill text uses level enhance + 1. Enhance 0 shows level 1
				// and enhance 4 shows level 5. Other non-equipment items show their item
				// description. Equipment hides the label and clears its text.
				if (m_ItemData.IsDevilCrystal)
				{
					if (m_ItemData.m_SkillData != null)
					{
						//악마결정체의 경우 NItemInstance 로 갱신 or 0 레벨
						bShowDesc = true;
						
						if (m_ItemInst != null)
						{
							//해당 강화레벨로 텍스트를 갱신.
							desc = m_ItemData.m_SkillData.GetSkillDesc(null, m_ItemInst.GetItemEnhance()+1);
						}
						else
						{
							desc = m_ItemData.m_SkillData.GetSkillDesc(null, 1);
						}
					}
				}
				else if (!m_ItemData.IsEquipmentItem())
				{
					bShowDesc = true;
					desc = m_ItemData.GetItemDescNS();
				}

				m_ItemDesc.gameObject.SetActive(bShowDesc);
				m_ItemDesc.text = desc;
			}
		}

		if (m_TxItemName)
		{
			m_TxItemName.text = m_ItemInst.GetItemName();
		}

		if (m_HideButton)
		{
			// An early return here skips the button flags, the session selection, UpdateItemLock
			// and the rest of the method. HideButton repositions the grid itself.
			HideButton(m_HideButton);
			return;
		}

		// These defaults stand when ItemData is null: equip is shown but disabled, and unequip is
		// hidden.
		if (m_btnEquip)
		{
			m_btnEquip.isEnabled = false;
			m_btnEquip.gameObject.SetActive(true);
		}
				
		if (m_btnUnEquip)
		{
			m_btnUnEquip.isEnabled = false;
			m_btnUnEquip.gameObject.SetActive(false);
		}

		if (m_ItemInst != null && m_ItemInst.ItemData != null)
		{
			// Button 활성화
			bool bIsEquip = NCardTroopInven.sm_Instance.IsEquipItem(m_ItemInst);
			
			// 해당 단계별 Button 활성화
			NSceneStage stage = NSceneStage.SceneStage_Item;
			if (NSession.sm_Session != null)
			{
				stage = NSession.sm_Session.CurrentStage;
			}
			// Cleared only in the ItemCombine stage. That disables equip and unequip there.
			bool bButton = true;

			// 제조, 재조정, 장비
			bool bEquip = m_ItemInst.IsEquipmentItem();

			// 재료
			bool bMaterial = m_ItemInst.IsMaterial();
			// Enhance starts equal to the equipment flag. The stage switch below can turn it on
			// for runes and crystals, or off in the combine stage.
			bool bEnhance = bEquip;

			// 재료, 강화재료, 악마결정체, 룬, 재산아이템, 판매는 합성버튼 표시 불가
			bool bCombine = !m_ItemInst.IsEnhanceMaterial() && !m_ItemInst.IsDevilCrystal() && !m_ItemInst.IsRuneItem() && !m_ItemInst.IsWealthItem() && !m_ItemInst.IsMaterial();


			//원본 NShopInven 샵에 등록된 리스트 : NShopInfoDataManager_Make.cs에 기반
			bool bCollect = true;
			// Collect stays true when NShopInven is absent. Otherwise it is false for items whose
			// index is a shop product, and MaterialEnhance type turns it off too.
			if (NShopInven.sm_Instance != null)
			{
				bCollect = !NShopInven.sm_Instance.IsShopProduct(m_ItemInst.m_ItemIndex);
			}

			if (m_ItemInst.GetItemType() == NItemType.MaterialEnhance)
			{
				bCollect = false;
			}

			if (m_ItemInst.GetItemType() == NItemType.Material)
			{
				// Order matters here. Plain Material type turns combine back on after IsMaterial
				// cleared it above, and the next check can still turn it off again.
				bCombine = true;
			}

			//계정경험치를 올리는 아티팩트는 합성버튼 표시 불가;
			if (m_ItemInst.IsInvenExtend() || m_ItemInst.IsInformationBox() || m_ItemInst.IsRebornTicket
				|| m_ItemInst.IsAccountExpItem())
			{
				bCombine = false;
			}				

			// Stages not listed keep the flags exactly as computed above.
			switch (stage)
			{
				case NSceneStage.SceneStage_Item:
				{
					if (m_ItemInst.IsRuneItem())
					{
						// Runes are not equipment, so this is the only place they gain enhance.
						bEnhance = true;
					}
					// DevilCrystal 제외
					else if (m_ItemInst.IsDevilCrystal())
					{
						bEquip = true;
						bIsEquip = false;		// 항시 Contract 버튼 활성화
					}
					break;
				}
				case NSceneStage.SceneStage_ItemCombine:
				{
					// 강화소 에서는 Equip, UnEquip 버튼 표시 불가
					bButton = false;
					bEnhance = false;
					break;
				}
				case NSceneStage.SceneStage_DevilCrystal:
				{
					// When bEnhance is true at this point, for example because the selected card
					// holds this crystal's guid, the cancellation panel is shown with a
					// grade-based price. Otherwise the contract panel is shown.
					if (m_ItemInst.IsDevilCrystal())
					{
						bEquip = true;

						// 계약된 악마인지 확인.
						NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(NSession.sm_Session.SelectCardGuid);
						if (card != null && card.GetEquipItemByGuid(m_ItemInst.m_ItemGuid) != null)
						{
							bEnhance = true;
						}

						if (m_ItemInst != null && m_ItemInst.ItemData != null)
						{
							NSkillData skillData = m_ItemInst.ItemData.m_SkillData;
							string desc = string.Empty;

							if (NDevilCrystalManager.sm_Instance && NDevilCrystalManager.sm_Instance.m_Player)
							{
								// The description uses the player's ability only when both the
								// manager and player exist. Otherwise desc stays empty and the
								// text set earlier remains.
								desc = skillData.GetSkillDesc(NDevilCrystalManager.sm_Instance.m_Player.m_Ability, (m_ItemInst.GetItemEnhance()+1));
							}
							
							if (desc.Length > 0 && m_ItemDesc)
							{
								m_ItemDesc.gameObject.SetActive(true);
								m_ItemDesc.text = desc;
							}
						}

						if (bEnhance)
						{
							m_devilCancellation.SetActive(true);
							int cost = NDataManager.GetPriceDevilUnContract(m_ItemInst.GetItemGrade());
							m_devilCancellationPrice.text = NUtil.GetMoneyString(cost.ToString());
						}
						else
						{
							m_devilContact.SetActive(true);
							int cost = NDataManager.GetPriceDevilContract(m_ItemInst.GetItemGrade());
							m_devilContactPrice.text = NUtil.GetMoneyString(cost.ToString());
						}
					}
					break;
				}
			}

			if (NSession.sm_Session != null)
			{
				// The session's selected index and guid are written only on this instance path.
				NSession.sm_Session.m_SelectItemDataIndex = m_ItemInst.ItemData.m_ItemIndex;
				NSession.sm_Session.m_SelectItemGuid = m_ItemInst.m_ItemGuid;
			}

			// Ready
			if (bMaterial == true && m_ItemInst.IsLock == false && m_btnLock)
			{
				m_btnLock.gameObject.SetActive(true);
			}

			// Let's Go!!
			if (m_btnEquip)
			{
				// Equip is enabled when bEquip and bButton are both true, and shown only if the
				// item is not equipped. Unequip mirrors this. The listed kinds (materials,
				// expansion, information box, reborn ticket, account exp) hide both buttons.
				m_btnEquip.isEnabled = bEquip && bButton;
				m_btnEquip.gameObject.SetActive(!bIsEquip);
				
				if (m_ItemInst.IsEnhanceMaterial() || m_ItemInst.IsMaterial() || m_ItemInst.IsInvenExtend()  || m_ItemInst.IsInformationBox() || m_ItemInst.IsRebornTicket
				    || m_ItemInst.IsAccountExpItem())
				{
					m_btnEquip.gameObject.SetActive(false);
				}
			}
			
			if (m_btnUnEquip)
			{
				m_btnUnEquip.isEnabled = bEquip && bButton;
				m_btnUnEquip.gameObject.SetActive(bIsEquip);
				
				if (m_ItemInst.IsEnhanceMaterial() || m_ItemInst.IsMaterial() || m_ItemInst.IsInvenExtend() || m_ItemInst.IsInformationBox() || m_ItemInst.IsRebornTicket
				    || m_ItemInst.IsAccountExpItem())
				{
					m_btnUnEquip.gameObject.SetActive(false);
				}
			}

			// An equipment item below MAX_ITEM_ENHANCE_LEVEL gets enhance in its normal state and
			// awaken shown. At the max level, enhance is disabled but awaken stays. Crystals
			// compare against MAX_SKILL_LEVEL and never show awaken.
			if (m_btnEnhance && m_btnAwaken)
			{
				isEbutton = false;
				isMbutton = false;
				
				if (bEnhance)
				{
				    if(m_ItemInst.IsDevilCrystal())
					{
						if (m_ItemInst.GetItemEnhance() < NConstantsCS.SkillDefine.MAX_SKILL_LEVEL)
						{
							isEbutton = true;
						}
					}
					else
					{
						if (m_ItemInst.GetItemEnhance() < NConstantsCS.ItemEnhanceDefine.MAX_ITEM_ENHANCE_LEVEL)
						{
							isEbutton = true;
						}
						isMbutton = true;
					}
				}
				
				if (m_btnEnhance != null)
				{
					if (isEbutton == true)
					{
						// Enhance toggles the component's enabled flag and its colour state rather
						// than isEnabled, so its GameObject stays active.
						m_btnEnhance.enabled = true;
						m_btnEnhance.SetState(UIButtonColor.State.Normal, true);
					}
					else
					{
						m_btnEnhance.enabled = false;
						m_btnEnhance.SetState(UIButtonColor.State.Disabled, true);
					}
				}
				
				m_btnAwaken.isEnabled = isMbutton;
				m_btnAwaken.gameObject.SetActive(isMbutton);
			}
			
			if (m_btnCombine)
			{
				m_btnCombine.gameObject.SetActive(bCombine);
			}
			
			if (m_btnCollect)
			{
				m_btnCollect.gameObject.SetActive(bCollect);
			}
			
			if (m_btnSell)
			{
				// An equipped item cannot be sold, so the sell button is disabled while bIsEquip
				// is true.
				m_btnSell.isEnabled = !bIsEquip;
			}

			// 악마 결약 레이블. - NGUI에 아예 텍스트가 존재하지 않음. 
			if (m_TxEquipLabel) 
			{ 
				m_TxEquipLabel.text = m_ItemInst.IsDevilCrystal() ? NUtil.Localize("Label_Devil_Contract") : NUtil.Localize("Label_Item_Equip"); 
			}
			if (m_TxUnEquipLabel) 
			{
				m_TxUnEquipLabel.text = m_ItemInst.IsDevilCrystal() ? NUtil.Localize("Label_Devil_Contract_Cancel") : NUtil.Localize("Label_Item_UnEquip");
			}

			// 악마 결약 표시
			if (m_ItemInst.IsDevilCrystal())
			{
				// Crystals swap the equip and unequip icons for the contract icons. Other items do
				// the reverse.
				if (m_SpEquip != null)
				{
					m_SpEquip.gameObject.SetActive(false);
				}
				if (m_SpUnEquip != null)
				{
					m_SpUnEquip.gameObject.SetActive(false);
				}
				
				if (m_SpDevil != null)
				{
					m_SpDevil.gameObject.SetActive(true);
				}
				if (m_SpUnDevil != null)
				{
					m_SpUnDevil.gameObject.SetActive(true);
				}
			}
			else
			{
				if (m_SpEquip != null)
				{
					m_SpEquip.gameObject.SetActive(true);
				}
				if (m_SpUnEquip != null)
				{
					m_SpUnEquip.gameObject.SetActive(true);
				}
				
				if (m_SpDevil != null)
				{
					m_SpDevil.gameObject.SetActive(false);
				}
				if (m_SpUnDevil != null)
				{
					m_SpUnDevil.gameObject.SetActive(false);
				}
			}

			if(m_DevilDesc)
			{
				m_DevilDesc.SetActive(m_ItemInst.IsDevilCrystal());
			}

			NSkillData skill = m_ItemInst.ItemData.m_SkillData;
			// This only turns the cooldown row on, filling it with the seconds value. Start leaves
			// it hidden.
			if (skill != null && (float)skill.m_CoolTime > 0.0f)
			{
				if (m_ItemCoolObj != null)
				{
					m_ItemCoolObj.SetActive(true);
				}

				if (m_TxItemCool != null)
				{
					// Time_Value_Second "[AAAAAA]{0}초[-]"
					m_TxItemCool.text = string.Format(NUtil.Localize("Time_Value_Second"), skill.m_CoolTime);
				}
			}
		}

		// Runs after all visibility changes so the lock state is current and the grid closes gaps
		// left by hidden buttons.
		UpdateItemLock();

		if (m_btnGrid != null)
		{
			m_btnGrid.Reposition();
		}
	}

	/// <summary>
	/// Data-only view with no owned instance. Enhance, equip and sell are disabled and awaken and
	/// unequip hidden. Combine follows its own rule. The crystal description always uses skill
	/// level 1.
	/// </summary>
	public void UpdatePanelItemInfoDlg(NItemData itemData)
	{
		if (mNUpdateItemInfo)
		{
			mNUpdateItemInfo.Item_Data = itemData;
			mNUpdateItemInfo.ShowPeriodTime(false);

			if (m_TxItemSell != null)
			{
				m_TxItemSell.text = NUtil.GetMoneyString(NEncoder.Int32ToStr(mNUpdateItemInfo.GetItemPriceValue()));
			}

			InitPeriod();

			if (m_ItemDesc != null)
			{
				string desc = string.Empty;
				bool bShowDesc = false;

				if (itemData.IsDevilCrystal)
				{
					if (itemData.m_SkillData != null)
					{
						bShowDesc = true;
						desc = itemData.m_SkillData.GetSkillDesc(null, 1);
					}
				}
				else if (!itemData.IsEquipmentItem())
				{
					bShowDesc = true;
					desc = itemData.GetItemDescNS();
				}

				m_ItemDesc.gameObject.SetActive(bShowDesc);
				m_ItemDesc.text = desc;
			}
		}

		if (m_TxItemName)
		{
			m_TxItemName.text = itemData.GetItemNameNS();
		}

		if (m_HideButton)
		{
			HideButton(m_HideButton);
			return;
		}
		
		if (itemData != null)
		{
			NSession.sm_Session.m_SelectItemDataIndex = itemData.m_ItemIndex;
			
			if (m_btnEnhance)
			{
				m_btnEnhance.isEnabled = false;
			}
			
			if (m_btnAwaken)
			{
				m_btnAwaken.gameObject.SetActive(false);
			}
			
			if (m_btnEquip)
			{
				m_btnEquip.isEnabled = false;
			}
			
			if (m_btnUnEquip)
			{
				m_btnUnEquip.gameObject.SetActive(false);
			}
			
			if (m_btnSell)
			{
				m_btnSell.isEnabled = false;
			}
			
			// 악마결정체, 제조 시, 룬 및 재산 아이템 정보확인에서 '합성' 버튼 미표시
			bool bCombine			= !itemData.IsDevilCrystal && !itemData.IsRuneItem() && !itemData.IsWealthItem() && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_ItemMake;
			if (m_btnCombine != null)
			{
				m_btnCombine.gameObject.SetActive(bCombine);
			}
		}

		if (m_btnGrid != null)
		{
			m_btnGrid.Reposition();
		}
	}
	// Data Update - End

	private void HideButton(bool hide)
	{
		m_HideButton = hide;
		if (m_HideButton)
		{
			if (m_btnCombine)
			{
				m_btnCombine.gameObject.SetActive(false);
			}
			
			//hide
			if (m_btnEnhance)
			{
				m_btnEnhance.gameObject.SetActive(false);
			}
			
			if (m_btnAwaken)
			{
				m_btnAwaken.gameObject.SetActive(false);
			}

			if (m_btnSell)
			{
				m_btnSell.gameObject.SetActive(false);
			}
			
			if (m_btnEquip)
			{
				m_btnEquip.gameObject.SetActive(false);
			}
			
			if (m_btnUnEquip)
			{
				m_btnUnEquip.gameObject.SetActive(false);
			}
			
			if (m_btnCollect)
			{
				m_btnCollect.gameObject.SetActive(false);
			}
			
			if (m_btnLock)
			{
				m_btnLock.gameObject.SetActive(false);
			}
		}
		else
		{
			if (m_btnCombine)
			{
				m_btnCombine.gameObject.SetActive(true);
			}
			
			//show
			if (m_btnEnhance && m_btnAwaken)
			{
				m_btnEnhance.gameObject.SetActive(isEbutton);
				m_btnAwaken.gameObject.SetActive(isMbutton);
			}
			
			if (m_btnSell)
			{
				m_btnSell.gameObject.SetActive(true);
			}
			
			if (m_btnEquip)
			{
				m_btnEquip.gameObject.SetActive(true);
			}
			
			if (m_btnUnEquip)
			{
				m_btnUnEquip.gameObject.SetActive(true);
			}
			
			if (m_btnCollect)
			{
				m_btnCollect.gameObject.SetActive(true);
			}
			
			if (m_btnLock)
			{
				m_btnLock.gameObject.SetActive(true);
			}
		}
		
		if (m_btnGrid != null)
		{
			m_btnGrid.Reposition();
		}
	}

	/// <summary>
	/// Only the four listed types show the use box. A null instance returns and leaves the box as
	/// it was.
	/// </summary>
	public void UpdateUseBtn(NItemInstance itemInst)
	{
		if (itemInst == null)
			return;

		bool bUsable = false;

		switch (itemInst.GetItemType())
		{
		case NItemType.InvenBox:
		case NItemType.FormationBox:
		case NItemType.AccountExpItem:
		case NItemType.BuffItem:
			bUsable = true;
			break;
		}

		if (m_objItemBoxUse != null)
		{
			m_objItemBoxUse.SetActive(bUsable);
		}
	}

	/// <summary>
	/// For a timed item with 3600 seconds left, m_bPeriod becomes true, the timer shows and the
	/// frame hides. With 0 seconds left, the timer hides and the frame shows. A non-timed item
	/// hides both.
	/// </summary>
	public void InitPeriod()
	{
		m_bPeriod = false;

		if (m_ItemInst != null && m_ItemInst.GetPeriodCheck() == true)
		{
			m_PeriodTime = m_ItemInst.GetPeriodSpareTimeSeconds();

			if (0 < m_PeriodTime)
			{
				m_bPeriod = true;
			}

			if (m_objPeriodTime)
			{
				m_objPeriodTime.SetActive(m_bPeriod);
			}

			SetPeriodBox(!m_bPeriod);
		}
		else
		{
			if (m_objPeriodTime)
			{
				m_objPeriodTime.SetActive(m_bPeriod);
			}

			SetPeriodBox(m_bPeriod);
		}
	}

	/// <summary>
	/// Does nothing unless m_bPeriod is set. Formats using the largest non-zero unit: 1 day 5 hours
	/// uses D_H with 1 and 5, and 2 hours 30 minutes uses H_M. When every unit is zero, the frame
	/// is shown, updates stop and the label gets the header with an empty time.
	/// </summary>
	public override void UpdatePriodTime()
	{
		if (m_bPeriod == false)
		{
			return;
		}

		double PriodTime = m_ItemInst.GetPeriodSpareTimeSeconds();

		if (m_PeriodTime != PriodTime)
		{
			m_PeriodTime = PriodTime;

			if (m_PeriodTime <= 0.0f)
			{
				m_PeriodTime = 0.0f;
			}

			string strTime = string.Empty;
			System.TimeSpan ts = m_ItemInst.GetPeriodSpareTimeSpan();

			if (0 < ts.Days)
			{
				strTime = string.Format(NUtil.Localize("Fomat_Time_D_H"), ts.Days, ts.Hours);
			}
			else if (0 < ts.Hours)
			{
				strTime = string.Format(NUtil.Localize("Fomat_Time_H_M"), ts.Hours, ts.Minutes);
			}
			else if (0 < ts.Minutes)
			{
				strTime = string.Format(NUtil.Localize("Fomat_Time_M_S"), ts.Minutes, ts.Seconds);
			}
			else if (0 < ts.Seconds)
			{
				strTime = string.Format(NUtil.Localize("Fomat_Time_S"), ts.Seconds);
			}
			else
			{
				SetPeriodBox(true);
				m_bPeriod = false;
			}

			if (m_lbPeriodTime)
			{
				m_lbPeriodTime.text = string.Format("{0}\n{1}", NUtil.Localize("Fomat_PeriodTime"), strTime);
			}
		}
	}

	public void SetPeriodBox(bool isShow)
	{
		if (m_objPeriodFrame != null)
		{
			m_objPeriodFrame.SetActive(isShow);
		}
	}

	//Lock Icon 갱신.
	public override void UpdateItemLock()
	{
		if (m_ItemInst != null)
		{
			// The lock state is copied from the inventory's copy, found by guid. The lock button
			// shows only when that copy exists and the item is not a material; the sprites then
			// show locked or unlocked.
			NItemInstance itemInst = NItemInven.sm_Instance.FindItemInst(m_ItemInst.m_ItemGuid);
			if (itemInst != null && !m_ItemInst.IsMaterial())
			{
				if (m_btnLock)
				{
					m_btnLock.gameObject.SetActive(true);
				}

				m_ItemInst.IsLock = itemInst.IsLock;

				if (m_ItemInst.IsLock == true)
				{
					if (m_spLock != null)
					{
						m_spLock.gameObject.SetActive(true);
					}
					if (m_spUnLock != null)
					{
						m_spUnLock.gameObject.SetActive(false);
					}
				}
				else
				{
					if (m_spLock != null)
					{
						m_spLock.gameObject.SetActive(false);
					}
					if (m_spUnLock != null)
					{
						m_spUnLock.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				if (m_btnLock)
				{
					m_btnLock.gameObject.SetActive(false);
				}
			}
		}

		// The info component refreshes its own lock display even when no instance is stored here.
		if (mNUpdateItemInfo != null)
		{
			mNUpdateItemInfo.UpdateItemLock();
		}
	}

	public void OnClick_ItemGetInfo()
	{
		// Closes the drop and collect dialogs before opening collect info. On failure it shows the
		// out message and keeps this dialog open; on success this dialog closes.
		if (NAdventureDropItemDlgGui.sm_Instance != null)
		{
			NAdventureDropItemDlgGui.sm_Instance.OnClick_Close();
		}

		if (mNUpdateItemInfo != null)
		{
			NCollectDlg.Close();

			string checkMessage = string.Empty;

			if (!NCollectDlg.OpenColletDlg(mNUpdateItemInfo.Item_Data, out checkMessage))
			{
				// 출력정보가 없으면 메시지 박스 표시
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), checkMessage);
				return;
			}

			OnClick_Close();
		}
	}

	public void OnClick_ItemMakeInfo()
	{
		if (mNUpdateItemInfo != null && mNUpdateItemInfo.Item_Data != null)
		{
			// Only an active recipe that produces this item opens combine info. Otherwise a notice
			// is shown.
			NItemCombineData CombineData = NDataManager.sm_Instance.GetItemCombineDataByCombinedItemData(mNUpdateItemInfo.Item_Data.m_ItemIndex);
			
			if (CombineData != null && CombineData.m_Activity)
			{
				if (NAdventureDropItemDlgGui.sm_Instance != null)
				{
					NAdventureDropItemDlgGui.sm_Instance.OnClick_Close();
				}

				NCollectDlg.Close();
				
				NItemCombineInfoDlg combineInfoDlg = null;
				// Reuses the open combine info dialog, or pushes its prefab.
				if (NItemCombineInfoDlg.sm_Instance != null)
				{
					combineInfoDlg = NItemCombineInfoDlg.sm_Instance;
				}
				else
				{
					GameObject obj = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/itemmake/NPanelItemMakeInfoDlgPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
					
					if (obj != null)
					{
						combineInfoDlg = obj.GetComponent<NItemCombineInfoDlg>();
					}
				}
				
				if (combineInfoDlg != null)
				{
					if (NItemInven.sm_Instance != null)
					{
						// The inventory's selected recipe is set before UpdateGui receives the
						// recipe's materials and item type.
						NItemInven.sm_Instance.SelectCombineData = CombineData;
					}
					
					combineInfoDlg.ItemData = mNUpdateItemInfo.Item_Data;
					combineInfoDlg.UpdateGui(CombineData.m_ItemCombineMaterialList.ToArray(), mNUpdateItemInfo.Item_Data.m_ItemType, true);
				}

				// This dialog closes for any active recipe, even when no combine info dialog could
				// be obtained.
				OnClick_Close();
			}
			else
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_ItemBook_NoInfo_ItemMake"));
			}
		}
		else
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Item_NoneItemErr"));
		}
	}
}
