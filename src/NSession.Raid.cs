/*
 * Coroutines for raid requests: listing raids, loading a raid's detail and ranking, claiming a
 * reward, starting a raid battle and reporting its outcome. Every request carries SessoinKey.
 * NRaidInven.m_SelectRaidSeq ties the calls together: the list response may auto-select a raid,
 * and the start, reward and clear handlers look up the selected raid by it. Process_RaidStartGame
 * records the raid's damage so far in ResultGameData.Raid_LastPoint and the game key in
 * TryGameData. Process_RaidGameClear then uses both to send the result and compute the points
 * gained.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class NSession
{
	public IEnumerator Process_RaidInfoList(NRaidBossInvenGui.RaidToggleType type)
	{
		WebPacket.RaidInfo express = new WebPacket.RaidInfo();

		express.SendPacket.session_key = this.SessoinKey;

		express.Send(new Action( () =>
		{
			WebPacket.RaidInfo.Response proto = express.RecvPacket;

			// Nothing is shown when raidList is null or the raid list GUI is absent, but ShowRaid
			// is still cleared below.
			if (proto.raidList != null && NRaidBossInvenGui.sm_Instance != null)
			{
				NRaidBossInvenGui.sm_Instance.UpdateRaidInven(proto.raidList,type);

				// When no raid is selected yet (m_SelectRaidSeq is 0), the first listed raid's
				// detail is opened and selected, unless that raid has already ended.
				if(NRaidInven.sm_Instance != null && NRaidInven.sm_Instance.m_SelectRaidSeq == 0 &&
					NRaidBossInvenGui.sm_Instance.RaidInfoList != null && NRaidBossInvenGui.sm_Instance.RaidInfoList.Count > 0)
				{
					NUpdateRaidBossInfo uinfo = NRaidBossInvenGui.sm_Instance.RaidInfoList[0];
					
					if(uinfo != null && NRaidInfoGui.sm_Instance && uinfo.RaidInfo != null && uinfo.RaidInfo.IsProgress != RaidProgress.End)
					{
						NRaidInfoGui.sm_Instance.OpenRaidDetailInfo(uinfo);
						NRaidBossInvenGui.sm_Instance.UpdateSelect(uinfo);
					}
				}
			}		

			if(NUserInstance.sm_Instance)
				NUserInstance.sm_Instance.ShowRaid = false;

		}));

		yield return null;
	}

	public IEnumerator Process_RaidDetailinfo(NUpdateRaidBossInfo raidInfo)
	{
		WebPacket.RaidDetailInfo express = new WebPacket.RaidDetailInfo();

		// raidInfo and its RaidInfo are dereferenced here, and the same object receives the detail
		// when the response is handled.
		express.SendPacket.RaidSeq = raidInfo.RaidInfo.RaidSeq;
		express.SendPacket.session_key = this.SessoinKey;

		express.Send(new Action( () =>
		{
			WebPacket.RaidDetailInfo.Response proto = express.RecvPacket;

			// The detail is stored on raidInfo only while the NRaidDetailInfo panel exists;
			// otherwise the response is discarded.
			if(proto.info != null && NRaidDetailInfo.sm_Instance)
			{
				raidInfo.RaidDetailInfo = proto.info;
				NRaidDetailInfo.sm_Instance.InitRaidDetailInfo(raidInfo, proto.info);
			}
		}));
		yield return null;
	}
	
	public IEnumerator Process_RaidRank(NUpdateRaidBossInfo raidInfo)
	{
		WebPacket.RaidRank express = new WebPacket.RaidRank();

		express.SendPacket.RaidSeq = raidInfo.RaidInfo.RaidSeq;
		express.SendPacket.session_key = this.SessoinKey;

		express.Send(new Action( () =>
		{
			WebPacket.RaidRank.Response proto = express.RecvPacket;

			// Likewise, the rank list is kept on raidInfo only while NRaidRankGui exists.
			if(proto.raidRankList != null && NRaidRankGui.sm_Instance)
			{
				raidInfo.RankList = proto.raidRankList;
				NRaidRankGui.sm_Instance.InitRaidRankList(proto.raidRankList);
			}
			
		}));

		yield return null;
	}

	public IEnumerator Process_RaidReward(ulong raidSeq)
	{
		WebPacket.RaidReward express = new WebPacket.RaidReward();

		express.SendPacket.RaidSeq = raidSeq;
		express.SendPacket.session_key = this.SessoinKey;

		express.Send(new Action( () =>
		{
			// The response body is not read here; the message and the flags come from local state.
			// A selected raid whose boss still has HP gets the fail-reward message.
			NRaidInstance raidInfo = null;

			if(NRaidInven.sm_Instance)
				raidInfo = NRaidInven.sm_Instance.FindToIndex (NRaidInven.sm_Instance.m_SelectRaidSeq);

			// raidInfo is null when NRaidInven or the selected raid is missing; the reward message
			// is shown then.
			if(raidInfo != null && raidInfo.RaidData.CurHP > 0)
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Raid_RaidReward_Name"), NUtil.Localize("Message_Raid_FailReward"));
			else
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Message_Raid_RaidReward_Name"), NUtil.Localize("Message_Raid_RaidReward"), null);

			// IsRecvReward is set before UpdateGui, so the detail panel redraws with the reward
			// already marked as received.
			if(NRaidDetailInfo.sm_Instance)
			{
				NRaidDetailInfo.sm_Instance.m_Detailinfo.IsRecvReward = true;
				NRaidDetailInfo.sm_Instance.UpdateGui();
			}
		}));

		yield return null;
	}

	public IEnumerator Process_RaidStartGame(ulong raidSeq, byte isRuby, NetUseMaterial freeTicket)
	{
		WebPacket.RaidGameStart express = new WebPacket.RaidGameStart();

		express.SendPacket.RaidSeq = raidSeq;
		express.SendPacket.session_key = this.SessoinKey;
		// The troop number for raids is fixed at 1; it is not taken from the selected troops.
		express.SendPacket.select_troops_no = 1;
		express.SendPacket.isRuby = isRuby;
		express.SendPacket.freeTicket = freeTicket;

		express.Send(new Action( () =>
		{
			// Raid_LastPoint receives the damage this raid had before the battle, and
			// Process_RaidGameClear subtracts it from the new total. It stays unchanged when the
			// raid or its detail has not been loaded.
			if(NRaidInven.sm_Instance && NRaidBossInvenGui.sm_Instance)
			{
				NUpdateRaidBossInfo raidInfo =
					NRaidBossInvenGui.sm_Instance.RaidInfoList.Find(item => item.RaidInfo.RaidSeq == NRaidInven.sm_Instance.m_SelectRaidSeq);
	
				if(raidInfo != null && raidInfo.RaidDetailInfo != null)
				{
					NStageInstance.sm_Instance.ResultGameData.Raid_LastPoint = (int)raidInfo.RaidDetailInfo.Damage;
				}
			}

			// Set GameKey - Stage
			NStageInstance.sm_Instance.TryGameData.m_GameKey = express.RecvPacket.game_key;
			// The check value and a cleared wave trap list are stored together with the game key
			// before the stage starts.
			NStageInstance.sm_Instance.TryGameData.m_HackCheck = express.RecvPacket.check;
			NStageInstance.sm_Instance.TryGameData.m_WaveTrapList = null;

			NStageInstance.sm_Instance.OnProcess_RaidStart();
		}));

		yield return null;
	}

	public IEnumerator Process_RaidGameClear(float waitTime, int raidDamage, NGameResult gameResult)
	{
		WebPacket.RaidGameClear express = new WebPacket.RaidGameClear();

		// Without a stage instance or a game manager, the game key or the play time keeps its
		// packet default.
		if(NStageInstance.sm_Instance != null)
			express.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;

		if(NGameManager.sm_GameManager != null)
			express.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();

		express.SendPacket.result.result = gameResult;
		express.SendPacket.session_key = this.SessoinKey;
		express.SendPacket.damage = (uint)raidDamage;

		express.Send(new Action( () =>
		{
			// Ruby and the used free ticket are applied before the EXIT check, so they take effect
			// even when the player exits.
			NUserInstance.sm_Instance.Ruby = express.RecvPacket.po_ruby;

			if(NItemInven.sm_Instance != null && express.RecvPacket.freeTicket != null && express.RecvPacket.freeTicket.ItemSeq > 0 )
				NItemInven.sm_Instance.RemoveItem(express.RecvPacket.freeTicket.ItemSeq, (int)express.RecvPacket.freeTicket.UseCount);

			// Exit NGameResult
			if(gameResult == NGameResult.EXIT)
				return;

			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);
			// Raid_CurPoint starts at 0 and stays there unless the new total damage exceeds
			// Raid_LastPoint.
			NStageInstance.sm_Instance.ResultGameData.Raid_CurPoint = 0;
			
			NRaidInstance raidInfo = null;

			if(NRaidInven.sm_Instance)
			{
				raidInfo = NRaidInven.sm_Instance.FindToIndex (NRaidInven.sm_Instance.m_SelectRaidSeq);
				NRaidInven.sm_Instance.m_RewardList = express.RecvPacket.reward_data_list;
			}

			if(raidInfo != null)
			{
				NStageInstance.sm_Instance.ResultGameData.Raid_BossHp = express.RecvPacket.remaind_hp;
				NStageInstance.sm_Instance.ResultGameData.Raid_Damage = raidDamage;

				// Points gained are the rise in total damage. With Raid_LastPoint at 1200 and
				// totalDamage at 1500, Raid_CurPoint becomes 300 and Raid_LastPoint becomes 1500.
				if(express.RecvPacket.totalDamage > NStageInstance.sm_Instance.ResultGameData.Raid_LastPoint)
					NStageInstance.sm_Instance.ResultGameData.Raid_CurPoint = (int)(express.RecvPacket.totalDamage - NStageInstance.sm_Instance.ResultGameData.Raid_LastPoint);

				NStageInstance.sm_Instance.ResultGameData.Raid_LastPoint =  (int)express.RecvPacket.totalDamage;

				raidInfo.RaidData.AttackCount = express.RecvPacket.attackCount;
				raidInfo.RaidData.CurHP = (uint)express.RecvPacket.remaind_hp;

				// Reaching MAX_ATTACK_COUNT marks the local raid as ended.
				if (raidInfo.RaidData.AttackCount >= NConstantsCS.Raid.MAX_ATTACK_COUNT)
                    raidInfo.RaidData.IsProgress = RaidProgress.End;
			}
			
			if(NGameManager.sm_GameManager)
			{
				// waitTime does not delay the request here; it delays the switch to GameClear.
				// Without a game manager, the client returns to the lobby unless a scene is
				// already loading.
				NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
			}
			else
			{
				if (IsLoadingScene() == false && NManagerBase.sm_BaseInstance != null)
					NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
			}

            
            // Rewards are applied after the state change is scheduled; the same reward_data_list
            // was also stored in NRaidInven.m_RewardList above.
            NUserInstance.ApplyRewardDatas(express.RecvPacket.reward_data_list.ToArray());

		}));

		yield return null;
	}
}
