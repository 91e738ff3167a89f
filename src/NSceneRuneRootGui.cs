/*
 * Root GUI of the rune scene, with three tabs: equip, combine and convert. m_SelectToggle picks
 * which panel UpdateGui activates and refreshes. A tab change clears the material list held by
 * NRuneManager, which in turn calls back into UpdateGui and UpdateItemSelectCheck. The Try buttons
 * check the materials and the currency, then ask for confirmation through a yes/no box that calls
 * the matching SendPacket method by name. The Update...Result methods show the outcome and reload
 * the inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class NSceneRuneRootGui : NSceneRootGuiBase
{
	public static NSceneRuneRootGui sm_Instance = null;

	public NPanelItemInvenGui m_ItemInven = null;

	public NRuneHeroEquip m_HeroEquip = null;
	public NRuneCombine m_Combine = null;
	public NRuneConversion m_Conversion = null;

	public UIToggle[] m_Toggls = null;
	/// <summary>
	/// Index of the active tab, matching seTapSelect. Values other than 0, 1 and 2 make UpdateGui
	/// do nothing.
	/// </summary>
	private int m_SelectToggle = 0;

	// 탭 (m_SelectToggle 값)
	public enum seTapSelect
	{
		RUNE_INFO = 0,		// 장착
		RUNE_ENCHANT = 1,	// 합성
		RUNE_EVOLUTE = 2,	// 변환
	}

	protected override void Awake()
	{
		base.Awake();

		sm_Instance = this;
	}

	protected override	void	Start()
	{
		base.Start();

		UpdateGui();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	public void	OnClick_ChangeToLobby()
	{
		if (NRuneManager.sm_Instance != null)
		{
			NRuneManager.sm_Instance.ChangeToLobby();
		}
	}

	public void	OnClick_PreStage()
	{
		if (NRuneManager.sm_Instance)
		{
			NRuneManager.sm_Instance.ChangePreStage();
		}
	}

	public void UpdateGui()
	{
		// Exactly one of the three panels is left active, and only that one gets UpdateGui.
		switch (m_SelectToggle)
		{
		case 0:
			if (m_HeroEquip != null)
			{
				m_HeroEquip.gameObject.SetActive(true);
				m_HeroEquip.UpdateGui();
			}

			if (m_Combine != null)
			{
				m_Combine.gameObject.SetActive(false);
			}
			if (m_Conversion != null)
			{
				m_Conversion.gameObject.SetActive(false);
			}
			break;

		case 1:
			if (m_HeroEquip != null)
			{
				m_HeroEquip.gameObject.SetActive(false);
			}

			if (m_Combine != null)
			{
				m_Combine.gameObject.SetActive(true);
				m_Combine.UpdateGui();
			}
			if (m_Conversion != null)
			{
				m_Conversion.gameObject.SetActive(false);
			}
			break;

		case 2:
			if (m_HeroEquip != null)
			{
				m_HeroEquip.gameObject.SetActive(false);
			}

			if (m_Combine != null)
			{
				m_Combine.gameObject.SetActive(false);
			}
			if (m_Conversion != null)
			{
				m_Conversion.gameObject.SetActive(true);
				m_Conversion.UpdateGui();
			}
			break;
		}
	}

	public void RefreshGui()
	{
		UpdateGui();
	}

	public int GetSelectToggle()
	{
		return m_SelectToggle;
	}

	public void UpdateItemSelectCheck()
	{
		if (m_ItemInven != null)
		{
			m_ItemInven.UpdateCheck(NRuneManager.sm_Instance.m_MaterialItems);
		}
	}

	/// <summary>
	/// 하나의 토글버튼만 선택될 수 있게끔
	/// </summary>
	/// <param name="nSelectIndex"></param>
	public void SelectToggle(int nSelectIndex)
	{
		// Only a toggle that is now on changes the tab, so the off callback of the previous toggle
		// is ignored. Materials are cleared either way.
		if (nSelectIndex < m_Toggls.Length && m_Toggls[nSelectIndex] != null && m_Toggls[nSelectIndex].value == true)
		{
			m_SelectToggle = nSelectIndex;
		}

		if (NRuneManager.sm_Instance != null)
		{
			// ClearMatItem also calls UpdateGui, which shows the newly selected panel. Without a
			// rune manager the panels are not switched here.
			NRuneManager.sm_Instance.ClearMatItem();
		}

		if (m_ItemInven != null)
		{
			// Passing null clears the inventory's check marks.
			m_ItemInven.UpdateCheck(null);
		}
	}

	private void SendPacket_RuneCombine()
	{
	   List<ulong> guids  =   new List<ulong>();
	   foreach (NItemInstance inst in NRuneManager.sm_Instance.m_MaterialItems)
	   {
		   guids.Add(System.Convert.ToUInt64(inst.m_ItemGuid));
		}
	}

	public void OnClick_TryRuneCombine()
	{
		if (NRuneManager.sm_Instance == null || 
			NConstants.sm_Instance == null || 
			NSession.sm_Session == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("잘못된정보"));
			return;
		}

		// Combining needs exactly Rune_Upgrade_Mat_Max materials; both fewer and more show the
		// message.
		if (NRuneManager.sm_Instance.m_MaterialItems.Count != NConstants.sm_Instance.Rune_Upgrade_Mat_Max)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("같은등급룬5개필요"));
			return;
		}

		// The gold cost is taken from the first material only.
		if (false == NUserInstance.CheckWealthBalance(WealthType.Gold, NRuneManager.GetRuneUpgradeNeedPrice(NRuneManager.sm_Instance.m_MaterialItems[0]), 1))
		{
			return;
		}

		// The confirm box invokes SendPacket_RuneCombine by its name string, so renaming that
		// method breaks the confirmation.
		NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Rune_Ask_Combine"), this, "SendPacket_RuneCombine");
	}


	private void SendPacket_RuneConversion()
	{
		if (NRuneManager.sm_Instance.m_MaterialItems.Count > 0)
		{
			NItemInstance inst = NRuneManager.sm_Instance.m_MaterialItems[0];
			if (inst != null)
			{
			}
		}
	}

	public void OnClick_TryRuneConversion()
	{
		if (NRuneManager.sm_Instance == null || 
			NConstants.sm_Instance == null || 
			NSession.sm_Session == null)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("잘못된정보"));
			return;
		}

		if (NRuneManager.sm_Instance.m_MaterialItems.Count <= 0)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("변환할룬선택메세지"));
			return;
		}

		// The ruby cost of conversion is priced from the first material only.
		if (false == NUserInstance.CheckWealthBalance(WealthType.Ruby, NRuneManager.GetRuneConversionNeedPrice(NRuneManager.sm_Instance.m_MaterialItems[0]), 2))
		{
			return;
		}

		NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("룬변환진행여부"), this, "SendPacket_RuneConversion");
	}

	// 조합 성공 표시
	public void UpdateCombineResult(NItemInstance inst)
	{
		
		if (NRuneManager.sm_Instance != null)
		{
			// Clearing the materials first also refreshes the panels before the result is set.
			NRuneManager.sm_Instance.ClearMatItem();
		}

		if (m_Combine != null && m_Combine.runeRuseltItem != null)
		{
			m_Combine.InitGui();
			// InitGui resets the combine panel before the new item is shown in its result slot.
			m_Combine.runeRuseltItem.Item_Inst = inst;
			m_Combine.UpdateGui();
		}

		if (m_ItemInven != null)
		{           
			// The inventory is rebuilt from session data so that consumed and new runes appear.
			m_ItemInven.UpdateItemInvenGuiBySession();
		}
	}

	// 변환 성공 표시
	public void UpdateConversionResult(NItemInstance inst)
	{
		if (NRuneManager.sm_Instance != null)
		{
			NRuneManager.sm_Instance.ClearMatItem();
		}

		if (m_Conversion != null && m_Conversion.runeRuseltItem != null)
		{
			m_Conversion.InitGui();
			m_Conversion.runeRuseltItem.Item_Inst = inst;
		}

		if (m_ItemInven != null)
		{
			m_ItemInven.UpdateItemInvenGuiBySession();
		}
	}

	public void UpdateRuneEquipCardInfo(NCardInstance cardInst)
	{
		if (m_HeroEquip != null)
		{
			m_HeroEquip.UpdateRuneEquipCardInfo(cardInst);
		}
	}
}
