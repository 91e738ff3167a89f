/*
 * Coroutines for the road trial mode: loading season info, fetching the rival at the next gate or
 * at a chosen gate, and starting a stage. The gate number is derived from
 * RoadTrialInfo.stageClearIndex plus one, so Process_RoadTrialInfo must have filled
 * NRoadTrialInven.RoadTrialInfo first. Both rival queries clear and refill the shared
 * RoadTrialMatchInfo, place the rival deck, open the start dialog if needed and refresh the scene,
 * dialog and top menu. Process_RoadTrialStart stores the game key and check value in
 * NStageInstance.TryGameData before starting the stage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class NSession : MonoBehaviour
{
	public IEnumerator Process_RoadTrialInfo()
	{
		WebPacket.RoadTrialInfo express = new WebPacket.RoadTrialInfo();

		express.Send(new Action( () =>
		{
			WebPacket.RoadTrialInfo.Response proto = express.RecvPacket;

			if(NRoadTrialInven.sm_Instance != null)
			{
				// The season window and trial state are copied as received, then the root GUI
				// redraws with true; the rival queries below redraw it with false.
				NRoadTrialInven.sm_Instance.RoadTrialInfo = proto.roadTrialInfo;
				NRoadTrialInven.sm_Instance.SeasonId = proto.SeasonId;
				NRoadTrialInven.sm_Instance.StartDT = proto.StartDT;
				NRoadTrialInven.sm_Instance.EndDT = proto.EndDT;
				NRoadTrialInven.sm_Instance.CalculateEndDT = proto.CalculateEndDT;
			}

			if(NSceneRoadTrialRootGui.sm_Instance != null)
				NSceneRoadTrialRootGui.sm_Instance.UpdateSceneRootGui(true);
		}));

		yield return null;
	}
	
	public IEnumerator Process_RoadTrialMatchInfo()
	{
		WebPacket.RoadTrialMatchInfo express = new WebPacket.RoadTrialMatchInfo();
		
		if(NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null)
		{
			// The next gate is the one after the last cleared gate: with stageClearIndex 3, the
			// request asks for gate 4. Without loaded trial info, stageIndex and difficulty keep
			// their defaults.
			express.SendPacket.stageIndex = (ushort)(NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1);
			express.SendPacket.difficulty = NRoadTrialInven.sm_Instance.LevelOfDifficulty;
		}
		
		express.Send(new Action( () =>
		{
			WebPacket.RoadTrialMatchInfo.Response proto = express.RecvPacket;
			
			if(NRoadTrialInven.sm_Instance)
			{
				// roadTrialState becomes 1 once a rival is received. The match info is then
				// cleared and refilled, and its gate is recomputed the same way as in the request.
				NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialState = 1;
				
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.Clear();
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Gate = (ushort)(NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1);
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Season = proto.season_number;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_User_seq = proto.user_seq;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Nick_name = proto.nick_name;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_User_exp = proto.user_exp;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_UserSkill = proto.user_skill;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_UserSpecialSkill = proto.user_special_skill;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_GuildSkillInfoList = proto.rivalGuildSkillInfoList;
				// The master card is converted to NCardInfo, while the rival deck goes through
				// PlacementCard into m_TroopDic.
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Master_card = NCardInfo.ConverToNCardInfo(proto.master_card);
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Fmt = proto.fmt;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Fmt_lv = proto.fmt_lv;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic.PlacementCard(proto.pvp_deck);
				// Of the two rival queries, only this next-gate path sets DirtyFlag_Info.
				NRoadTrialInven.sm_Instance.DirtyFlag_Info = true;
				
				int rec_lv = 0;
				if (NDataManager.sm_Instance)
				{
					int stageNumber = NRoadTrialInven.sm_Instance.LevelOfDifficulty - 1 + NConstantsCS.RoadTrialDefine.START_STAGE_INDEX;
					if(stageNumber < NConstantsCS.RoadTrialDefine.START_STAGE_INDEX)
						stageNumber = NConstantsCS.RoadTrialDefine.START_STAGE_INDEX;

					NStageData stageData = NDataManager.sm_Instance.FindStageData(stageNumber);
					if(stageData != null)
						rec_lv = stageData.m_StageLevel;
				}
			}
			
			// The start dialog is pushed only if it is not already open, and its update below runs
			// only when its instance exists.
			if(NManagerBase.sm_BaseInstance != null && NPanelRoadTrialStartDlg.sm_Instance == null)
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialStartDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
			
			if(NSceneRoadTrialRootGui.sm_Instance != null)
				NSceneRoadTrialRootGui.sm_Instance.UpdateSceneRootGui(false);
			
			if(NPanelRoadTrialStartDlg.sm_Instance)
				NPanelRoadTrialStartDlg.sm_Instance.UpdateRoadTrialStartDlg();
			
			if(NPanelTopMenu.sm_Instance)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
		}));
		
		yield return null;
	}

	public IEnumerator Process_RoadTrialStageInfo(ushort gate_num)
	{
		WebPacket.RoadTrialStageInfo express = new WebPacket.RoadTrialStageInfo();

		// gate_num is whatever gate the caller chooses; it need not be the next gate.
		express.SendPacket.stageIndex = gate_num;

		express.Send(new Action( () =>
		{
			WebPacket.RoadTrialStageInfo.Response proto = express.RecvPacket;

			if(NRoadTrialInven.sm_Instance)
			{
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.Clear();
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Gate = gate_num;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Season = proto.season_number;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_User_seq = proto.user_seq;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Nick_name = proto.nick_name;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_User_exp = proto.user_exp;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_UserSkill = proto.user_skill;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_UserSpecialSkill = proto.user_special_skill;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_GuildSkillInfoList = proto.rivalGuildSkillInfoList;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Master_card = NCardInfo.ConverToNCardInfo(proto.master_card);
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Fmt = proto.fmt;
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_Fmt_lv = proto.fmt_lv;

				if (proto.pvp_deck != null)
				{
					// Gates beyond the next one get full hp and mp rates (100), and the rest get
					// 0. With stageClearIndex 3, gate 5 gets 100 while gates up to 4 get 0. Null
					// deck entries are skipped.
					bool hpmpValue = NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1 < gate_num;
					for( int i = 0; i < proto.pvp_deck.Count; ++i)
					{
						if( proto.pvp_deck[i] == null)
							continue;
						proto.pvp_deck[i].road_trial_hp_rate = hpmpValue ? (byte)100 : (byte)0;
						proto.pvp_deck[i].road_trial_mp_rate = hpmpValue ? (byte)100 : (byte)0;
					}
				}
				// The rates are written into the deck before PlacementCard, so the placed cards
				// carry them.
				NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic.PlacementCard(proto.pvp_deck);

				int rec_lv = 0;
				if (NDataManager.sm_Instance != null)
				{
					int stageNumber = NRoadTrialInven.sm_Instance.LevelOfDifficulty - 1 + NConstantsCS.RoadTrialDefine.START_STAGE_INDEX;
					if(stageNumber < NConstantsCS.RoadTrialDefine.START_STAGE_INDEX)
						stageNumber = NConstantsCS.RoadTrialDefine.START_STAGE_INDEX;

					NStageData stageData = NDataManager.sm_Instance.FindStageData(stageNumber);
					if(stageData != null)
						rec_lv = stageData.m_StageLevel;
				}
			}

			// The same dialog and GUI refresh follows as in the next-gate query.
			if(NManagerBase.sm_BaseInstance != null && NPanelRoadTrialStartDlg.sm_Instance == null)
				NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialStartDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);

			if(NSceneRoadTrialRootGui.sm_Instance != null)
				NSceneRoadTrialRootGui.sm_Instance.UpdateSceneRootGui(false);

			if(NPanelRoadTrialStartDlg.sm_Instance)
				NPanelRoadTrialStartDlg.sm_Instance.UpdateRoadTrialStartDlg();

			if(NPanelTopMenu.sm_Instance)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			
		}));
		
		yield return null;
	}

	public IEnumerator Process_RoadTrialStart(bool useRubyEnter)
	{
		WebPacket.RoadTrialStartGame express = new WebPacket.RoadTrialStartGame();

		// This always starts the gate after the last cleared one; for example, stageClearIndex 3
		// starts gate 4.
		express.SendPacket.stageIndex = (ushort)(NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1);

		express.Send(new Action( () =>
		{
			WebPacket.RoadTrialStartGame.Response proto = express.RecvPacket;
			
			// Set GameKey - Stage
			NStageInstance.sm_Instance.TryGameData.m_GameKey = proto.game_key;
			// The wave trap list is reset to null for each new attempt.
			NStageInstance.sm_Instance.TryGameData.m_HackCheck = proto.check;
			NStageInstance.sm_Instance.TryGameData.m_WaveTrapList = null;

			// Only a ruby entry refreshes the top menu, and only when both the user and menu
			// instances exist.
			if(useRubyEnter)
			{
				if(NUserInstance.sm_Instance && NPanelTopMenu.sm_Instance)
					NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			// OnProcess_RoadTrialStart runs last, after the game key and check value are in place.
			NStageInstance.sm_Instance.OnProcess_RoadTrialStart();
		}));
		
		yield return null;
	}
}
