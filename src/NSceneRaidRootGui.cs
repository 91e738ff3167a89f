/*
 * Raid lobby screen. Start places a hidden card icon under each slot widget, then fills the icons
 * from raid troop 1 when Request_TroopsInfo returns false. The start button checks the selected
 * raid's progress state. Ready and End only show a message. Progress checks that the deck is set
 * and the scales total, then opens the ready dialog. StartRaidGame resolves the stage data and
 * sends the start request. The back and deck buttons go through NRaidManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NSceneRaidRootGui : NSceneRootGuiBase
{
	public static NSceneRaidRootGui sm_Instance;

	public GameObject m_objIcon;

	public GameObject[] m_wgtIcon;

	public List<NUpdateCardInstInfo> m_RaidCardInfo = new List<NUpdateCardInstInfo>();

	public GameObject m_StartGameReadyDlgPrefab;

    protected override void Awake()
    {
        NSceneRaidRootGui.sm_Instance = this;
    }

    protected override void Start()
    {
		base.Start();
		if (this.m_wgtIcon != null && m_objIcon)
		{
			for (int i = 0; i < this.m_wgtIcon.Length; i++)
			{
				GameObject gameObject = NGuiBase.AddChild(this.m_wgtIcon[i], m_objIcon);
				if (null != gameObject)
				{
					NUpdateCardInstInfo component = gameObject.GetComponent<NUpdateCardInstInfo>();
					// An icon without NUpdateCardInstInfo is not tracked, so later icons move down
					// one index in m_RaidCardInfo.
					if (null != component)
					{
						this.m_RaidCardInfo.Add(component);
					}
					gameObject.SetActive(false);
				}
			}
		}
		// When Request_TroopsInfo returns true, Start does not fill the icons.
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_Raid) == false)
		{
			this.UpdateRaidCardInfo();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
        NSceneRaidRootGui.sm_Instance = null;
	}

	public void OnClick_PreStage()
	{
		if (NRaidManager.sm_Instance)
		{
			NRaidManager.sm_Instance.ChangeToPreStage();
		}
	}

	public void OnClick_StartRaidGame()
	{
		if (NRaidInven.sm_Instance != null)
		{
			NRaidInstance nRaidInstance = NRaidInven.sm_Instance.FindToIndex(NRaidInven.sm_Instance.m_SelectRaidSeq);
			if (nRaidInstance != null && nRaidInstance.RaidData != null)
			{
				switch (nRaidInstance.RaidData.IsProgress)
				{
				case RaidProgress.Ready:
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Raid"), NUtil.Localize("Message_Raid_State_Ready"), null, string.Empty);
					break;
				case RaidProgress.Progress:
					// The OK callback is passed by name as a string, so renaming
					// OnClick_ChangeRaidDeck means this string must change too.
					if (NCardTroopInven.sm_Instance.TroopDic.EmptyTroop(TroopType.Troop_Raid))
					{
						NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NeedToSetRaidDeck"), this, "OnClick_ChangeRaidDeck");
						return;
					}
					if (NUserInstance.sm_Instance.Scales >= NConstantsCS.WealthDefine.SCALES_CNT_MAX)
					{
						// At or above the scales cap, the player must confirm before
						// OpenDlg_StartRaidGame runs through its name string.
						NYNMessageBox.OpenMessageBox(NUtil.Localize("Label_Raid"), NUtil.Localize("Message_Raid_Max_Scales"), this, "OpenDlg_StartRaidGame");
						return;
					}
					OpenDlg_StartRaidGame();
					break;
				case RaidProgress.End:
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Raid"), NUtil.Localize("Message_Raid_State_End"), null, string.Empty);
					break;
				}
			}
		}
	}

	public void OpenDlg_StartRaidGame()
	{
		// The static title and troop name are set before the dialog is pushed.
		NPanelGameReadyGui.sm_titleName = NUtil.Localize("Label_Raid_Ready");
		NPanelGameReadyGui.sm_troopName = NUtil.Localize("Label_Raid");
		if (this.m_StartGameReadyDlgPrefab != null)
		{
			NManagerBase.sm_BaseInstance.PushDialog(this.m_StartGameReadyDlgPrefab);
		}
	}

	public void StartRaidGame()
	{
		NRaidInstance nRaidInstance = NRaidInven.sm_Instance.FindToIndex(NRaidInven.sm_Instance.m_SelectRaidSeq);
		if (nRaidInstance != null)
		{
			NRaidInfoData nRaidInfoData = null;
			// RaidIdx is cast to int to serve as the map key; a missing entry shows a database
			// error message instead of starting.
			if (NDataManager.sm_Instance != null && NDataManager.sm_Instance.DATA_RAIDINFO_MAP != null && NDataManager.sm_Instance.DATA_RAIDINFO_MAP.ContainsKey((int)nRaidInstance.RaidData.RaidIdx))
			{
				nRaidInfoData = NDataManager.sm_Instance.DATA_RAIDINFO_MAP[(int)nRaidInstance.RaidData.RaidIdx];
			}
			if (nRaidInfoData != null)
			{
				// TryStageData must be set before SendStartRaidGame is called.
				NStageInstance.sm_Instance.TryGameData.TryStageData = NDataManager.sm_Instance.FindStageData(nRaidInfoData.m_StageIdx);
				NStageInstance.sm_Instance.SendStartRaidGame();
			}
			else
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_RAID_GAME_START_DB"), null, string.Empty);
			}
		}
	}

	public void UpdateRaidCardInfo()
	{
		if (NCardTroopInven.sm_Instance == null || NCardTroopInven.sm_Instance.TroopDic == null)
		{
			return;
		}
		List<NCardInstance> deckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_Raid, NTroopsNo.TroopsNo_1);
		if (deckCardList != null && this.m_RaidCardInfo != null)
		{
			for (int i = 0; i < this.m_RaidCardInfo.Count; i++)
			{
				// Deck slots start at 1, so icon i shows the card in slot i+1; for example, icon 0
				// shows slot 1. An icon with no card for its slot keeps its current state.
				int target_slot = i + 1;
				NCardInstance nCardInstance = deckCardList.Find((NCardInstance s) => s.GetDeckSlotPos(TroopType.Troop_Raid, NTroopsNo.TroopsNo_1) == target_slot);
				if (nCardInstance != null)
				{
					this.m_RaidCardInfo[i].gameObject.SetActive(true);
					this.m_RaidCardInfo[i].Card_Inst = nCardInstance;
				}
			}
		}
	}

	public void OnClick_ChangeRaidDeck()
	{
		if (NRaidManager.sm_Instance)
		{
			NRaidManager.sm_Instance.ChangeToRaidDeck();
		}
	}
}
