/*
 * Wraps the server requests for the periodic notification poll, the event banner flag and the PvP
 * challenge flow: registration, info, match start and clear, moving cards into or out of the PvP
 * troop, season rewards and rankings. Each method builds a WebPacket, fills its SendPacket and
 * calls Send with a callback that reads RecvPacket and copies values into singleton inventories
 * and GUIs. Each singleton is tested with Unity's bool conversion before most uses, so a missing
 * object is skipped. The coroutine itself only yields one frame after Send, so all results are
 * applied inside the callbacks. Process_PvpStartGame stores the game key in
 * NStageInstance.TryGameData, and Process_PvpClearGame sends it back, so a start must come before
 * its clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class NSession : MonoBehaviour
{
	/// <summary>
	/// Polls the server without a screen cover and spreads the response over the post, user,
	/// friend, guild, road trial, shop, event and attendance singletons, then may start an
	/// attendance check request.
	/// </summary>
	public IEnumerator Process_NotifyDisplay()
	{
		WebPacket.NotifyDisplay packet_notifyDisplay = new WebPacket.NotifyDisplay();
		packet_notifyDisplay.IsScreenCover = false;
		packet_notifyDisplay.Send(delegate
		{
			WebPacket.NotifyDisplay.Response recvPacket = packet_notifyDisplay.RecvPacket;
			DirtyDisplay = true;
			// The server time of this poll is kept in LastDisplayTime, and DirtyDisplay is raised
			// for code that reacts to a new poll.
			LastDisplayTime = GetServerTimeNow();
			if ((bool)NPostInven.sm_Instance)
			{
				// Mail counts as new only when the server's post_seq is greater than the last one
				// seen. For example, LastPostSeq 10 and post_seq 12 set both flags; equal values
				// clear NewPostFromServer but leave PostDirty as it was.
				if (NPostInven.sm_Instance.LastPostSeq < recvPacket.post_seq)
				{
					NPostInven.sm_Instance.NewPostFromServer = true;
					NPostInven.sm_Instance.PostDirty = true;
				}
				else
				{
					NPostInven.sm_Instance.NewPostFromServer = false;
				}
			}
			if ((bool)NUserInstance.sm_Instance)
			{
				NUserInstance.sm_Instance.LastRaid = recvPacket.raid_seq;
			}
			if ((bool)NFriendInven.sm_Instance)
			{
				NFriendInven.sm_Instance.m_FriendLast = recvPacket.friend_datetime;
				NFriendInven.sm_Instance.m_RelationRecv = recvPacket.relation_recv_reg_date;
				NFriendInven.sm_Instance.m_RelationReq = recvPacket.relation_req_reg_date;
			}
			if ((bool)NGuildInven.sm_Instance)
			{
				NGuildInven.sm_Instance.IsNew = recvPacket.is_guild_new_mark;
			}
			if ((bool)NRoadTrialInven.sm_Instance)
			{
				NRoadTrialInven.sm_Instance.NewRewardFlag = recvPacket.is_road_trail_reward;
			}
			// Runs after the friend, guild and road trial values above are stored, so the lobby
			// marks are rebuilt from the new data.
			if ((bool)NSceneLobbyRootGui.sm_Instance)
			{
				NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();
			}
			if ((bool)NShopPackageInven.sm_Instance)
			{
				// The CRM popup switch comes from the response, and Show_CRM is then called with
				// no condition type.
				NShopPackageInven.sm_Instance.EnablePopup = recvPacket.display.IsCRMDisplay;
				NShopPackageInven.sm_Instance.Show_CRM(NCRMProductData.CONDITION_TYPE.None, null);
			}
			if ((bool)NEventInven.sm_Instance)
			{
				// The event list is replaced before GetEnableEventListByType is asked, so the
				// count reflects this response; the lobby event view is refreshed only when at
				// least one enabled event exists.
				NEventInven.sm_Instance.EventInfoList = recvPacket.eventInfoList;
				if (NEventInven.sm_Instance.GetEnableEventListByType().Count > 0 && (bool)NSceneLobbyRootGui.sm_Instance)
				{
					NSceneLobbyRootGui.sm_Instance.UpdateEvent();
				}
			}
			// InitTodayJoinTime runs only while StartTime is zero or negative, so a value already
			// set is not reset by later polls.
			if ((bool)NEventInven.sm_Instance && NEventInven.sm_Instance.StartTime <= 0f)
			{
				NEventInven.sm_Instance.InitTodayJoinTime();
			}
			if ((bool)NEventAttendanceDlg.sm_Instance)
			{
				NEventAttendanceDlg.sm_Instance.UpdateGui();
			}
			// Attendance handling needs both the session and the shop package singletons; the
			// login time is updated before ProcessAttendenceUpdate so that step sees the current
			// login.
			if ((bool)sm_Session && (bool)NShopPackageInven.sm_Instance)
			{
				if ((bool)NUserInstance.sm_Instance)
				{
					NUserInstance.sm_Instance.UpdateChangeLoginTime();
				}
				NShopPackageInven.sm_Instance.ProcessAttendenceUpdate();
				// Collects ids for Process_AttendenceCheckList: 5 when the seven-day event is
				// dirty and enabled, 6 when the seven-day ruby flag is dirty. No request is
				// started when the list stays empty.
				List<uint> list = new List<uint>();
				if (NShopPackageInven.sm_Instance.Dirty7DayEvent && NShopPackageInven.sm_Instance.IsEnable7Day())
				{
					list.Add(5u);
				}
				if (NShopPackageInven.sm_Instance.Dirty7DayRuby)
				{
					list.Add(6u);
				}
				if (list.Count > 0)
				{
					sm_Session.StartCoroutine(sm_Session.Process_AttendenceCheckList(list));
				}
			}
		});
		yield return null;
	}

	/// <summary>
	/// Requests the event display state without a screen cover and stores IsEventDisplay in
	/// NoticeEventflag; a null display leaves the flag unchanged.
	/// </summary>
	public IEnumerator Process_EventDisplay()
	{
		WebPacket.EventDisplay packet_eventDisplay = new WebPacket.EventDisplay();
		packet_eventDisplay.IsScreenCover = false;
		packet_eventDisplay.Send(delegate
		{
			WebPacket.EventDisplay.Response recvPacket = packet_eventDisplay.RecvPacket;
			if ((bool)sm_Session && recvPacket.display != null)
			{
				sm_Session.NoticeEventflag = recvPacket.display.IsEventDisplay;
			}
		});
		yield return null;
	}

	/// <summary>
	/// Reports a finished PvP match. The game key must already be in TryGameData from
	/// Process_PvpStartGame, and waitTime is passed on to the delay before the game clear state.
	/// </summary>
	public IEnumerator Process_PvpClearGame(NGameResult gameResult, float waitTime)
	{
		WebPacket.PvpClearGame packet = new WebPacket.PvpClearGame();
		packet.SendPacket.result.result = gameResult;
		packet.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		// Without a game manager, playTime keeps whatever default the packet has.
		if ((bool)NGameManager.sm_GameManager)
		{
			packet.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();
		}
		// The mode is read before Send so the callback uses the mode the match was played in, even
		// if the manager is gone when the reply arrives.
		NGameMode gameMode = NGameMode.None;
		if ((bool)NGameManager.sm_GameManager)
		{
			gameMode = NGameManager.sm_GameManager.GetGameMode();
		}
		// Survivor lists are built only on a win; for any other result deck_lives and
		// rival_deck_lives are left as the packet created them.
		if (gameResult == NGameResult.WIN)
		{
			packet.SendPacket.deck_lives = new List<ulong>();
			if ((bool)NDeckManager.sm_Instance)
			{
				foreach (NPlayerStateInfo player in NDeckManager.sm_Instance.m_PlayerList)
				{
					// A unit counts as alive only if its player object, card instance and BaseInfo
					// exist, Card_Seq is above zero and Hp is above zero; its BaseInfo.card_seq is
					// what is sent.
					if ((bool)player.m_Player && player.m_Player.CardInst != null && player.m_Player.CardInst.Card_Seq > 0 && player.m_Player.CardInst.BaseInfo != null && player.m_Player.m_Ability.Hp > 0)
					{
						packet.SendPacket.deck_lives.Add((ulong)player.m_Player.CardInst.BaseInfo.card_seq);
					}
				}
			}
			packet.SendPacket.rival_deck_lives = new List<ulong>();
			if ((bool)NEnemyManager.sm_Instance)
			{
				foreach (NPlayerStateInfo player2 in NEnemyManager.sm_Instance.m_PlayerList)
				{
					if ((bool)player2.m_Player && player2.m_Player.CardInst != null && player2.m_Player.CardInst.Card_Seq > 0 && player2.m_Player.CardInst.BaseInfo != null && player2.m_Player.m_Ability.Hp > 0)
					{
						packet.SendPacket.rival_deck_lives.Add((ulong)player2.m_Player.CardInst.BaseInfo.card_seq);
					}
				}
			}
		}
		packet.Send(delegate
		{
			WebPacket.PvpClearGame.Response recvPacket = packet.RecvPacket;
			// An exit only updates local counters in Challenge mode: the server's pvp_point is
			// stored and it is counted as a loss. Result data is not touched and no scene or game
			// state change follows.
			if (gameResult == NGameResult.EXIT)
			{
				if (gameMode == NGameMode.Challenge && (bool)NChallengeInven.sm_Instance)
				{
					NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint = recvPacket.pvp_point;
					NChallengeInven.sm_Instance.m_PvpInfo.m_LoseCount++;
					NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveLoseCount++;
					NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveWinCount = 0u;
				}
			}
			else
			{
				// The result record is cleared and its PvP fields zeroed first, so those fields
				// stay zero when no challenge inventory exists.
				NStageInstance.sm_Instance.ResultGameData.Clear();
				NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.WIN;
				NStageInstance.sm_Instance.ResultGameData.PvpLastPoint = 0u;
				NStageInstance.sm_Instance.ResultGameData.PvpLastGetPoint = 0;
				if ((bool)NChallengeInven.sm_Instance)
				{
					// The old PvP point is copied into PvpLastPoint before the server's value
					// overwrites it below; the tier comparison further down depends on this order.
					NStageInstance.sm_Instance.ResultGameData.PvpLastPoint = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint;
					NStageInstance.sm_Instance.ResultGameData.PvpLastGetPoint = recvPacket.get_pvp_point;
					NStageInstance.sm_Instance.ResultGameData.IsFistTierGroupJoin = recvPacket.firstJoinTierGroup != TierGroup.None;
					NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint = recvPacket.pvp_point;
					NUserInstance.sm_Instance.Trophy = recvPacket.trophy;
					NStageInstance.sm_Instance.ResultGameData.LastTrophy = recvPacket.get_trophy;
					NStageInstance.sm_Instance.ResultGameData.LastBonusTrophy = recvPacket.get_bonus_trophy;
					if (gameResult == NGameResult.WIN)
					{
						// A win raises both win counters and resets the losing streak; any other
						// non-exit result is counted as a loss and resets the winning streak.
						NChallengeInven.sm_Instance.m_PvpInfo.m_WinCount++;
						NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveWinCount++;
						NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveLoseCount = 0u;
					}
					else
					{
						NChallengeInven.sm_Instance.m_PvpInfo.m_LoseCount++;
						NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveLoseCount++;
						NChallengeInven.sm_Instance.m_PvpInfo.m_SuccessiveWinCount = 0u;
					}
					if ((bool)NRepeatGameInven.sm_Instance)
					{
						if ((bool)NStageInstance.sm_Instance && NStageInstance.sm_Instance.ResultGameData != null)
						{
							uint pvpLastPoint = NStageInstance.sm_Instance.ResultGameData.PvpLastPoint;
							uint pvpPoint = NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint;
							// Both points are mapped to tiers. If the tier changed, the repeat
							// stop option is PromotionPvp when the new tier is higher and
							// DemotionPvp when lower; the same tier sends nothing.
							Tier tier = NDataManager.FindPvpTierByLP(pvpLastPoint);
							Tier tier2 = NDataManager.FindPvpTierByLP(pvpPoint);
							if (tier != tier2)
							{
								NRepeatGameInven.RepeatStopOption.StopOption option = NRepeatGameInven.RepeatStopOption.StopOption.DemotionPvp;
								if (tier2 > tier)
								{
									option = NRepeatGameInven.RepeatStopOption.StopOption.PromotionPvp;
								}
								NRepeatGameInven.sm_Instance.Update_RepeatGame(option, 1);
							}
						}
						// During a Challenge repeat run, the rival's master card index, nickname
						// and result are recorded, if the rival's master card is known.
						if (NRepeatGameInven.sm_Instance.IsRepeatGame(NGameMode.Challenge) && NChallengeInven.sm_Instance.m_PvpEnemyInfo != null && NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst != null)
						{
							NRepeatGameInven.sm_Instance.Add_RepeatPvpResults((int)NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst.m_CardIndex, NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_NickName, gameResult);
						}
					}
				}
				// With a game manager in the scene, the game clear state is set after waitTime;
				// otherwise the client goes to the lobby, unless a scene is already loading.
				if ((bool)NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
				}
				else if (!IsLoadingScene() && (bool)NManagerBase.sm_BaseInstance)
				{
					NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
				}
				if ((bool)NRepeatGameInven.sm_Instance)
				{
					// Each finished match counts as one step toward the repeat count limit.
					NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, 1);
					int count = 0;
					// The Defeat counter is moved by the negative of CHALLENGE_REPEAT_FAILED_COUNT
					// on a win, by 1 on a loss and by 0 for any other result.
					switch (gameResult)
					{
					case NGameResult.WIN:
						count = -NConstants.CHALLENGE_REPEAT_FAILED_COUNT;
						break;
					case NGameResult.LOSE:
						count = 1;
						break;
					}
					NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.Defeat, count);
					NRepeatGameInven.sm_Instance.Update_WealthRepeatGame();
				}
			}
		});
		yield return null;
	}

	/// <summary>
	/// Puts the card in sm_Session.SelectCardGuid into slot posInTroops of PvP troop 1. The guid
	/// must be set first and must hold a decimal number, because Convert.ToUInt64 throws on other
	/// text; an empty guid leaves card_seq at its default.
	/// </summary>
	public IEnumerator Process_PvpDeckIn(int posInTroops)
	{
		WebPacket.PvpDeckIn packet = new WebPacket.PvpDeckIn();
		if (!string.IsNullOrEmpty(sm_Session.SelectCardGuid))
		{
			packet.SendPacket.card_seq = Convert.ToUInt64(sm_Session.SelectCardGuid);
		}
		packet.SendPacket.troop_pos = posInTroops;
		packet.Send(delegate
		{
			// The card is looked up again by guid when the reply comes; if it is gone, only a
			// notice box is shown and no troop data changes.
			NCardInstance nCardInstance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sm_Session.SelectCardGuid);
			if (nCardInstance == null)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"));
			}
			else
			{
				// The card is withdrawn from the troop dictionary before its troop info changes
				// and rejoined afterwards, so the dictionary files it under its new slot.
				NCardTroopInven.sm_Instance.TroopDic.Withdraw(nCardInstance);
				// The card's existing PvP troop 1 entry is reused if present; otherwise a new one
				// is made, and Contains keeps it from being added twice.
				NetCardTroopInfo netCardTroopInfo = nCardInstance.BaseInfo.FindCardTroopInfo(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
				if (netCardTroopInfo == null)
				{
					netCardTroopInfo = new NetCardTroopInfo();
				}
				netCardTroopInfo.troop_type = TroopType.Troop_Pvp;
				netCardTroopInfo.troop_no = NTroopsNo.TroopsNo_1;
				netCardTroopInfo.troop_slot = (byte)posInTroops;
				if (!nCardInstance.BaseInfo.card_troop_info.Contains(netCardTroopInfo))
				{
					nCardInstance.BaseInfo.card_troop_info.Add(netCardTroopInfo);
				}
				// A card still placed in the target slot is moved out: it is withdrawn, loses its
				// PvP placement and rejoins, before the selected card joins.
				NCardInstance nCardInstance2 = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1, (byte)posInTroops);
				if (nCardInstance2 != null)
				{
					NCardTroopInven.sm_Instance.TroopDic.Withdraw(nCardInstance2);
					nCardInstance2.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Pvp);
					NCardTroopInven.sm_Instance.TroopDic.TroopJoin(nCardInstance2);
				}
				NCardTroopInven.sm_Instance.TroopDic.TroopJoin(nCardInstance);
				// PvP placement always uses troop 1, so the deck GUIs and the spawn deck list are
				// rebuilt for that troop.
				NTroopsNo nTroopsNo = NTroopsNo.TroopsNo_1;
				if ((bool)NHeroDeckInfoGui.sm_Instance)
				{
					NHeroDeckInfoGui.sm_Instance.ClearTroopInGuiList();
					NHeroDeckInfoGui.sm_Instance.SetDeckInfoGui(nTroopsNo);
				}
				if ((bool)NHeroDeckInvenGui.sm_Instance)
				{
					NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession(false);
				}
				if ((bool)NHeroManager.sm_Instance)
				{
					NHeroManager.sm_Instance.m_SpawnTroopsNo = NTroopsNo.TroopsNo_None;
					NHeroManager.sm_Instance.SetSpawnDeckList(nTroopsNo);
				}
			}
		});
		yield return null;
	}

	/// <summary>
	/// Takes the card in SelectCardGuid out of the PvP troop: on reply it is withdrawn, loses its
	/// PvP troop info and rejoins, then the deck GUIs and spawn list for troop 1 are refreshed. The
	/// guid rules of Process_PvpDeckIn apply.
	/// </summary>
	public IEnumerator Process_PvpDeckOut()
	{
		WebPacket.PvpDeckOut packet = new WebPacket.PvpDeckOut();
		if (!string.IsNullOrEmpty(sm_Session.SelectCardGuid))
		{
			packet.SendPacket.card_seq = Convert.ToUInt64(sm_Session.SelectCardGuid);
		}
		packet.Send(delegate
		{
			NCardInstance nCardInstance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(sm_Session.SelectCardGuid);
			if (nCardInstance == null)
			{
				NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("NotExistCard"));
			}
			else
			{
				NCardTroopInven.sm_Instance.TroopDic.Withdraw(nCardInstance);
				nCardInstance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Pvp);
				NCardTroopInven.sm_Instance.TroopDic.TroopJoin(nCardInstance);
				NTroopsNo nTroopsNo = NTroopsNo.TroopsNo_1;
				if ((bool)NHeroDeckInfoGui.sm_Instance)
				{
					NHeroDeckInfoGui.sm_Instance.SetDeckInfoGui(nTroopsNo);
				}
				if ((bool)NHeroDeckInvenGui.sm_Instance)
				{
					NHeroDeckInvenGui.sm_Instance.UpdateHeroDeckInvenBySession(false);
				}
				if ((bool)NHeroManager.sm_Instance)
				{
					NHeroManager.sm_Instance.m_SpawnTroopsNo = NTroopsNo.TroopsNo_None;
					NHeroManager.sm_Instance.SetSpawnDeckList(nTroopsNo);
				}
			}
		});
		yield return null;
	}

	/// <summary>
	/// Fetches PvP status; isForce decides whether the request covers the screen. The challenge
	/// inventory handles the response first, then the remaining stamina goes to Dagger and the
	/// challenge screen is refreshed.
	/// </summary>
	public IEnumerator Process_PvpInfo(bool isForce)
	{
		WebPacket.PvpInfo packet = new WebPacket.PvpInfo();
		packet.IsScreenCover = isForce;
		packet.Send(delegate
		{
			WebPacket.PvpInfo.Response recvPacket = packet.RecvPacket;
			if ((bool)NChallengeInven.sm_Instance)
			{
				NChallengeInven.sm_Instance.OnProcess_PvpInfo(recvPacket);
			}
			if ((bool)NUserInstance.sm_Instance)
			{
				NUserInstance.sm_Instance.Dagger = recvPacket.pvp_remain_stamina;
			}
			if ((bool)NSceneChallengeRootGui.sm_Instance)
			{
				NSceneChallengeRootGui.sm_Instance.UpdateGuiByPvpInfo();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Starts a match against rival_seq, optionally paying with ruby, and sends the best battle
	/// point of the PvP troop, or 0 when the troop inventory or its dictionary is missing.
	/// </summary>
	public IEnumerator Process_PvpStartGame(bool bUseRuby, ulong rival_seq)
	{
		WebPacket.PvpStartGame packet = new WebPacket.PvpStartGame();
		packet.SendPacket.useRuby = bUseRuby;
		packet.SendPacket.rivalseq = rival_seq;
		uint bestPoint = 0u;
		if ((bool)NCardTroopInven.sm_Instance && NCardTroopInven.sm_Instance.TroopDic != null)
		{
			bestPoint = NCardTroopInven.sm_Instance.TroopDic.GetBsetBattlePoint(TroopType.Troop_Pvp);
		}
		packet.SendPacket.battle_point = bestPoint;
		packet.Send(delegate
		{
			WebPacket.PvpStartGame.Response recvPacket = packet.RecvPacket;
			// The match selection list is cleared, and the rival master card is replaced only when
			// the reply holds one, so a null keeps the previous card.
			NChallengeInven.sm_Instance.ClearSelectMatchList();
			if (recvPacket.master_card != null)
			{
				NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_MasterCardInst = new NCardInstance(NCardInfo.ConverToNCardInfo(recvPacket.master_card));
			}
			NChallengeInven.sm_Instance.m_PvpInfo.PvpPoint = recvPacket.my_pvp_point;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_Seq = recvPacket.user_seq;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_NickName = recvPacket.nick_name;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_UserSkill = recvPacket.user_skill;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_UserSpecialSkill = recvPacket.user_special_skill;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_GuildSkillInfoList = recvPacket.rivalGuildSkillInfoList;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_UserExp = (int)recvPacket.user_exp;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpPoint = recvPacket.rival_pvp_point;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_FormationType = recvPacket.fmt;
			NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_FormationLevel = recvPacket.fmt_lv;
			// The rival deck and skill macros are rebuilt only when the reply holds a deck: the
			// troop dictionary is cleared and refilled, and the macro list is created if null,
			// then cleared and filled from the reply when it has entries.
			if (recvPacket.pvp_deck != null)
			{
				NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.Clear();
				NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_TroopDic.PlacementCard(recvPacket.pvp_deck);
				if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList == null)
				{
					NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList = new List<NetSkillMacroInfo>();
				}
				if (NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList != null)
				{
					NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList.Clear();
					if (recvPacket.skillmacro_info != null && recvPacket.skillmacro_info.skillmacro_info_list != null)
					{
						NChallengeInven.sm_Instance.m_PvpEnemyInfo.m_PvpSkillMacroInfoList.AddRange(recvPacket.skillmacro_info.skillmacro_info_list);
					}
				}
			}
			// The game key and check value are stored for Process_PvpClearGame.
			NStageInstance.sm_Instance.TryGameData.m_GameKey = packet.RecvPacket.game_key;
			NStageInstance.sm_Instance.TryGameData.m_HackCheck = packet.RecvPacket.check;
			if ((bool)NUserInstance.sm_Instance)
			{
				NUserInstance.sm_Instance.Dagger = packet.RecvPacket.pvp_stamina;
				NUserInstance.sm_Instance.BaseInfo.dagger_update_time = packet.RecvPacket.pvp_stamina_update_time;
			}
			// Called last, after the rival data, game key and stamina are all stored.
			NStageInstance.sm_Instance.OnProcess_PvpStart();
		});
		yield return null;
	}

	/// <summary>
	/// Claims the season reward. Up to two reward data entries are looked up from the stored ids,
	/// and a notice dialog lists those found.
	/// </summary>
	public IEnumerator Process_PvpSeasonReward()
	{
		WebPacket.PvpSeasonReward packet = new WebPacket.PvpSeasonReward();
		packet.Send(delegate
		{
			WebPacket.PvpSeasonReward.Response recvPacket = packet.RecvPacket;
			if ((bool)NChallengeInven.sm_Instance)
			{
				List<NRewardPvpData> list = new List<NRewardPvpData>();
				if ((bool)NDataManager.sm_Instance)
				{
					NRewardPvpData nRewardPvpData = NDataManager.sm_Instance.FindRewardPvpData((int)NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardDataId);
					if (nRewardPvpData != null)
					{
						list.Add(nRewardPvpData);
					}
					nRewardPvpData = NDataManager.sm_Instance.FindRewardPvpData((int)NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardDataId2);
					if (nRewardPvpData != null)
					{
						list.Add(nRewardPvpData);
					}
				}
				if (list.Count > 0 && (bool)NManagerBase.sm_BaseInstance)
				{
					NChallengeRewardNoticeGui nChallengeRewardNoticeGui = null;
					GameObject gameObject = NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/NChallengeRewardNoticeGuiPreFab.prefab", GameLoad.CachingType.Mortality_LoadStep);
					if ((bool)gameObject)
					{
						nChallengeRewardNoticeGui = gameObject.GetComponent<NChallengeRewardNoticeGui>();
					}
					if ((bool)nChallengeRewardNoticeGui)
					{
						nChallengeRewardNoticeGui.UpdateGui(list);
					}
				}
				// All four season reward ids are zeroed after the lookup, whether or not a dialog
				// could be shown.
				NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardDataId = 0u;
				NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardId = 0u;
				NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardDataId2 = 0u;
				NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonRewardId2 = 0u;
			}
			if ((bool)NSceneChallengeRootGui.sm_Instance)
			{
				NSceneChallengeRootGui.sm_Instance.UpdateGuiByPvpInfo();
			}
			if ((bool)NPostInven.sm_Instance)
			{
				// Marks mail for refresh.
				NPostInven.sm_Instance.PostDirty = true;
			}
		});
		yield return null;
	}

	/// <summary>
	/// Registers for the PvP season. The first callback sets m_SeasonJoin; the second resets it and
	/// clears the PvpRegist dirty flag.
	/// </summary>
	public IEnumerator Process_PvpRegister()
	{
		WebPacket.PvpRegister packet = new WebPacket.PvpRegister();
		packet.Send(delegate
		{
			WebPacket.PvpRegister.Response recvPacket = packet.RecvPacket;
			if ((bool)NChallengeInven.sm_Instance)
			{
				NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonJoin = true;
			}
		}, delegate
		{
			if ((bool)NChallengeInven.sm_Instance)
			{
				NChallengeInven.sm_Instance.m_PvpInfo.m_SeasonJoin = false;
				NChallengeInven.sm_Instance.ClearDirtyFlag(NChallengeInven.NChallengeFlag.PvpRegist);
			}
		});
		yield return null;
	}

	/// <summary>
	/// Loads this week's ranking into the High list and refreshes the ranking view; the response
	/// list is copied to an array first.
	/// </summary>
	public IEnumerator Process_PvpThisWeeklyRank()
	{
		WebPacket.PvpThisWeeklyRank packet = new WebPacket.PvpThisWeeklyRank();
		packet.Send(delegate
		{
			WebPacket.PvpThisWeeklyRank.Response recvPacket = packet.RecvPacket;
			if ((bool)NChallengeInven.sm_Instance)
			{
				NChallengeInven.sm_Instance.OnRecv_PvpRankingLists(RankingsType.High, recvPacket.rank_list.ToArray());
			}
			if ((bool)NSceneChallengeRootGui.sm_Instance)
			{
				NSceneChallengeRootGui.sm_Instance.UpdateGuiByPvpRankingLists();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Same flow as the weekly ranking, stored under the Friend ranking type.
	/// </summary>
	public IEnumerator Process_PvpFriendRank()
	{
		WebPacket.PvpFriendRank packet = new WebPacket.PvpFriendRank();
		packet.Send(delegate
		{
			WebPacket.PvpFriendRank.Response recvPacket = packet.RecvPacket;
			if ((bool)NChallengeInven.sm_Instance)
			{
				NChallengeInven.sm_Instance.OnRecv_PvpRankingLists(RankingsType.Friend, recvPacket.rank_list.ToArray());
			}
			if ((bool)NSceneChallengeRootGui.sm_Instance)
			{
				NSceneChallengeRootGui.sm_Instance.UpdateGuiByPvpRankingLists();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Loads the hall of fame list through OnRecv_Hof, passing the list itself rather than an
	/// array, then refreshes the ranking view.
	/// </summary>
	public IEnumerator Process_PvpHallOfFameRank()
	{
		WebPacket.PvpHallOfFameRank packet = new WebPacket.PvpHallOfFameRank();
		packet.Send(delegate
		{
			WebPacket.PvpHallOfFameRank.Response recvPacket = packet.RecvPacket;
			if ((bool)NChallengeInven.sm_Instance)
			{
				NChallengeInven.sm_Instance.OnRecv_Hof(recvPacket.rank_list);
			}
			if ((bool)NSceneChallengeRootGui.sm_Instance)
			{
				NSceneChallengeRootGui.sm_Instance.UpdateGuiByPvpRankingLists();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Loads the ranking of one season into the season rank panel; the second callback closes that
	/// panel.
	/// </summary>
	public IEnumerator Process_PvpHallOfFameRankSeasonInfo(uint season)
	{
		WebPacket.PvpHallOfFameRankSeasonInfo packet = new WebPacket.PvpHallOfFameRankSeasonInfo();
		packet.SendPacket.SeasonNumber = season;
		packet.Send(delegate
		{
			WebPacket.PvpHallOfFameRankSeasonInfo.Response recvPacket = packet.RecvPacket;
			if ((bool)NPanelChallengeSeasonRankGui.sm_Instance)
			{
				NPanelChallengeSeasonRankGui.sm_Instance.Set(recvPacket.rank_list);
			}
		}, delegate
		{
			if ((bool)NPanelChallengeSeasonRankGui.sm_Instance)
			{
				NPanelChallengeSeasonRankGui.sm_Instance.OnClick_Close();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Opens the profile of a hall of fame entry. A null entry ends the coroutine before any
	/// request, and rank is cast to ushort for the packet.
	/// </summary>
	public IEnumerator Process_PvpHallOfFameRankUserInfo(NPvpUserRankInfo rank_info)
	{
		if (rank_info == null)
		{
			yield break;
		}
		WebPacket.PvpHallOfFameRankUserInfo packet = new WebPacket.PvpHallOfFameRankUserInfo();
		packet.SendPacket.SeasonNumber = rank_info.SeasonNumber;
		packet.SendPacket.Rank = (ushort)rank_info.rank;
		packet.Send(delegate
		{
			WebPacket.PvpHallOfFameRankUserInfo.Response recvPacket = packet.RecvPacket;
			if ((bool)NVisitInven.sm_Instance)
			{
				// The friend record takes seq, nickname and master card from the ranking entry and
				// exp and state from the reply; the seq is stored as text.
				NetFriendInfo netFriendInfo = new NetFriendInfo();
				netFriendInfo.user_seq = rank_info.user_seq.ToString();
				netFriendInfo.nick_name = rank_info.nick_name;
				netFriendInfo.master_card_index = rank_info.master_card_index;
				netFriendInfo.user_exp = recvPacket.user_exp;
				netFriendInfo.state = recvPacket.state;
				NVisitInven.sm_Instance.FromMode = NVisitInven.From.PvpHOF;
				NVisitInven.sm_Instance.SetFriendInfo(netFriendInfo);
				NVisitInven.sm_Instance.SetTroop(TroopType.Troop_Pvp, recvPacket.pvp_deck);
			}
			// The target scenes and the Visit action are set before LoadToSceneStage, which starts
			// the scene load.
			ToSceneStage = NSceneStage.SceneStage_LobbyLoading;
			ToSubSceneStage = NSceneStage.SceneStage_Lobby;
			SessionAction = NSessionAction.SessionAction_Visit;
			if ((bool)NManagerBase.sm_BaseInstance)
			{
				NManagerBase.sm_BaseInstance.LoadToSceneStage();
			}
		});
		yield return null;
	}

	/// <summary>
	/// Loads the player's own ranking under the MyRnak type and refreshes the ranking view.
	/// </summary>
	public IEnumerator Process_PvpMyRank()
	{
		WebPacket.PvpMyRank packet = new WebPacket.PvpMyRank();
		packet.Send(delegate
		{
			WebPacket.PvpMyRank.Response recvPacket = packet.RecvPacket;
			if ((bool)NChallengeInven.sm_Instance)
			{
				NChallengeInven.sm_Instance.OnRecv_PvpRankingLists(RankingsType.MyRnak, recvPacket.rank_list.ToArray());
			}
			if ((bool)NSceneChallengeRootGui.sm_Instance)
			{
				NSceneChallengeRootGui.sm_Instance.UpdateGuiByPvpRankingLists();
			}
		});
		yield return null;
	}
}
