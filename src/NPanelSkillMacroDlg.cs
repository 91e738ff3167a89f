/*
 * Skill-macro editor for the troop and deck currently selected in NCardTroopInven. Card widgets
 * let the player pick one skill of a deck card, and macro slot widgets receive that pick.
 * UpdatePanelSkillMacroDlg fills both from the deck array and the user's stored macros at Start.
 * SetSelectCardSkill records the picked card widget and puts the slots into macro mode, and
 * SetSkillMacro writes the pick into a slot and clears the selection. OnClick_SetMacro sends the
 * slots to the server only when m_SkillMacroDirty is set, and NPanelSkillMacroTimeDlg reaches the
 * slots through sm_Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPanelSkillMacroDlg : NGuiBase
{
	public static NPanelSkillMacroDlg sm_Instance;

	public NSkillMacroCardGui[]	m_SkillMacroCardGuiList;
	public NSkillMacroGui[]		m_SkillMacroGuiList;

	/// <summary>
	/// The card widget whose skill is currently picked; SetSkillMacro reads it and then clears it.
	/// </summary>
	protected NSkillMacroCardGui	m_LastSkillMacroCardGui	= null;
	/// <summary>
	/// Set by a slot edit, a reset or an applied time change; while false, OnClick_SetMacro closes
	/// without saving.
	/// </summary>
	protected bool					m_SkillMacroDirty		= false;

	public bool SkillMacroDirty { get { return m_SkillMacroDirty; } set { m_SkillMacroDirty = value; } }

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start() 
	{
		base.Start();

		UpdatePanelSkillMacroDlg();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	void UpdatePanelSkillMacroDlg()
	{
		TroopType eTroopType = NCardTroopInven.sm_Instance.SelectedTroopType;
		NTroopsNo eTroopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;
		NCardInstance[] arrCardInst = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(eTroopType, eTroopNo);

		if(m_SkillMacroCardGuiList != null)
		{
			for(int i = 0; i < m_SkillMacroCardGuiList.Length; ++i)
			{
				NSkillMacroCardGui macroCardGui = m_SkillMacroCardGuiList[i];
				if(macroCardGui == null)
				{
					continue;
				}

				macroCardGui.InitDeckInfoGui(null);
			}
		}

		List<NetSkillMacroInfo> listSkillMacroInfo = null;
		if(NUserInstance.sm_Instance != null)
		{
			listSkillMacroInfo = NUserInstance.sm_Instance.GetSkillMacro(eTroopType, eTroopNo);
		}

		if(arrCardInst != null && m_SkillMacroGuiList != null)
		{
			for(int i = 0; i < m_SkillMacroGuiList.Length; ++i)
			{
				NSkillMacroGui macroGui = m_SkillMacroGuiList[i];
				if(macroGui == null)
				{
					continue;
				}

				NetSkillMacroInfo macroInfo = null;
				if(listSkillMacroInfo != null)
				{
					// Slot i shows the stored macro whose macro_order is i+1. A stored macro whose
					// card_group matches no card in the deck is dropped, so that slot shows as
					// empty.
					macroInfo = listSkillMacroInfo.Find(delegate(NetSkillMacroInfo S) { return S.macro_order == (i + 1); });
				}

				if(macroInfo != null)
				{
					bool bTroopCard = false;
					for(int j = 0; j < arrCardInst.Length; ++j)
					{
						if(arrCardInst[j] != null && arrCardInst[j].CardData.m_CardGroup == macroInfo.card_group)
						{
							bTroopCard = true;
							break;
						}
					}
					if(bTroopCard == false)
					{
						macroInfo = null;
					}
				}

				macroGui.InitSkillMacroGui((i + 1), macroInfo);
			}
		}

		if(arrCardInst != null && m_SkillMacroCardGuiList != null)
		{
			for(int i = 0; i < arrCardInst.Length; ++i)
			{
				NCardInstance cardInst = arrCardInst[i];
				if(cardInst == null)
				{
					continue;
				}

				// Deck slot positions are 1-based, so position 1 fills the first card widget; an
				// out-of-range position ends the loop for the remaining cards.
				int deckIndex = cardInst.GetDeckSlotPos(eTroopType, eTroopNo) - 1;
				if(deckIndex < 0 || deckIndex >= m_SkillMacroCardGuiList.Length)
				{
					break;
				}

				NSkillMacroCardGui macroCardGui = m_SkillMacroCardGuiList[deckIndex];
				if(macroCardGui == null)
				{
					continue;
				}

				macroCardGui.UpdateMacroCardGui(cardInst);
			}
		}
	}

	/// <summary>
	/// Passing the card and skill that are already selected turns that selection off, because that
	/// widget falls into the else branch and is set to 0. The slots enter macro mode only when some
	/// widget ends up selected, and passing null clears every widget.
	/// </summary>
	public void SetSelectCardSkill(NCardData cardData, int selectSkillOrder)
	{
		if(m_SkillMacroCardGuiList == null)
		{
			return;
		}

		bool bSelectMacroMode = false;

		m_LastSkillMacroCardGui = null;

		for(int i = 0; i < m_SkillMacroCardGuiList.Length; ++i)
		{
			NSkillMacroCardGui macroGui = m_SkillMacroCardGuiList[i];
			if(macroGui == null || macroGui.CardInst == null)
			{
				continue;
			}

			if(macroGui.CardInst.CardData == cardData && macroGui.GetSelectSkill() != selectSkillOrder)
			{
				macroGui.SetSelectSkill(selectSkillOrder);
				m_LastSkillMacroCardGui = macroGui;
				bSelectMacroMode = true;
			}
			else
			{
				macroGui.SetSelectSkill(0);
			}
		}

		SetMacroMode(bSelectMacroMode);
	}

	void SetMacroMode(bool selectMacroMode)
	{
		if(m_SkillMacroGuiList == null)
		{
			return;
		}

		for(int i = 0; i < m_SkillMacroGuiList.Length; ++i)
		{
			NSkillMacroGui macroGui = m_SkillMacroGuiList[i];
			if(macroGui != null)
			{
				macroGui.SetMacroMode(selectMacroMode);
			}
		}
	}

	public void SetSkillMacro(NSkillMacroGui skillMacroGui)
	{
		m_SkillMacroDirty = true;

		// With no picked card, card_group and skill_index stay 0, and OnClick_SetMacro skips such
		// slots, so the slot is cleared in effect. The wait value is reset to 2, the same default
		// the time dialog uses.
		int cardGroup = 0;
		int skillIndex = 0;

		if(m_LastSkillMacroCardGui != null)
		{
			cardGroup = m_LastSkillMacroCardGui.CardInst.CardData.m_CardGroup;
			skillIndex = m_LastSkillMacroCardGui.GetSelectSkillDataId();
		}

		if(skillMacroGui != null && skillMacroGui.SkillMacroInfo != null)
		{
			skillMacroGui.SkillMacroInfo.card_group = cardGroup;
			skillMacroGui.SkillMacroInfo.skill_index = skillIndex;
			skillMacroGui.SkillMacroInfo.macro_wait_sec = 2;

			skillMacroGui.InitSkillMacroGui(skillMacroGui.SkillMacroInfo.macro_order, skillMacroGui.SkillMacroInfo);
		}

		m_LastSkillMacroCardGui = null;
		SetMacroMode(false);
		SetSelectCardSkill(null, 0);
	}

	public void OnClick_SetMacro()
	{
		if(m_SkillMacroDirty == true)
		{
			if(NUserInstance.sm_Instance != null)
			{
				TroopType eTroopType = NCardTroopInven.sm_Instance.SelectedTroopType;
				NTroopsNo eTroopNo = NCardTroopInven.sm_Instance.SelectedTroopsNo;

				List<NetSkillMacroInfo> listSkillMacroInfo = new List<NetSkillMacroInfo>();

				if(m_SkillMacroGuiList != null && listSkillMacroInfo != null)
				{
					listSkillMacroInfo.Clear();
					for(int i = 0; i < m_SkillMacroGuiList.Length; ++i)
					{
						if(m_SkillMacroGuiList[i] == null)
						{
							continue;
						}

						NetSkillMacroInfo macroInfo = m_SkillMacroGuiList[i].SkillMacroInfo;
						// Only slots holding both a card group and a skill are sent, each as a new
						// NetSkillMacroInfo built from the slot's object.
						if(macroInfo.card_group > 0 && macroInfo.skill_index > 0)
						{
							NetSkillMacroInfo macroInfoClone = new NetSkillMacroInfo(macroInfo);
							listSkillMacroInfo.Add(macroInfoClone);
						}
					}
				}

				NSession.sm_Session.StartCoroutine( NSession.sm_Session.Process_SkillMacroSave(eTroopType, eTroopNo, listSkillMacroInfo) );
			}

			m_SkillMacroDirty = false;
		}

		OnClick_Close();
	}

	public void OnClick_Reset()
	{
		// Clears the slots on screen only; nothing reaches the server until OnClick_SetMacro.
		m_SkillMacroDirty = true;

		if(m_SkillMacroGuiList != null)
		{
			for(int i = 0; i < m_SkillMacroGuiList.Length; ++i)
			{
				NSkillMacroGui macroGui = m_SkillMacroGuiList[i];
				if(macroGui == null)
				{
					continue;
				}

				macroGui.InitSkillMacroGui((i + 1), null);
			}
		}
	}

	public void OnClick_Help()
	{
		if(NManagerBase.sm_BaseInstance != null)
		{
			NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/hero/NPanelSkillMacroHelpDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
		}
	}
}
