using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WebPacket;


#if USE_TAP_SERVICE
using Newtonsoft.Json;
#endif

public partial class NSession : MonoBehaviour
{
	// 특수 합성
	public IEnumerator Process_CardSpecialCompose(bool bSoulMaterial, uint targetIndex, List<ulong> matCardList, List<ulong> matItemList, List<NetUseMaterial> netUseMaterial)
	{
		CardSpecialRebirth cmdSend = new WebPacket.CardSpecialRebirth();
		cmdSend.SendPacket.targetCardIndex = targetIndex;	// 진화 요청할 카드(기본 Base Index임)
		cmdSend.SendPacket.matCardSeqList = matCardList;
		cmdSend.SendPacket.matItemSeqList = matItemList;
		cmdSend.SendPacket.rebirthItemList = netUseMaterial;
		cmdSend.SendPacket.isSoul_material = bSoulMaterial;
		cmdSend.Send(delegate
		{
			WebPacket.CardSpecialRebirth.Response recv = cmdSend.RecvPacket;

			NUserInstance.sm_Instance.Gold = recv.po_gold;

			// 서버에서 내려온 정보 갱신
			if (recv.resultCardInfo != null)
			{
				NUserInstance.ApplyRewardCard(recv.resultCardInfo);
				
				NCardInstance instance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(recv.resultCardInfo.card_seq);
				if(instance != null)
				{
					sm_Session.SelectCardGuid = instance.m_CardGuid;
					if (NAchieveInven.sm_Instance != null)
						NAchieveInven.sm_Instance.UpdateAchieveCondition(NAchieveDetailType.Deck_Strength);
				}

				// 대박소식
				if(instance != null && NConstantsCS.Chat.BROADCAST_HERO_GRADE <= instance.GetCardGrade())
					NChatManager.Broadcast_Chat(NBroadcastChatWay.Compose, NChatType.GainCard, recv.resultCardInfo.card_index);
			}

			if (matCardList != null && matCardList.Count > 0)
			{
				for (int i = 0; i < matCardList.Count; i++)
				{
					// 부대 해제
					NCardTroopInven.sm_Instance.TroopDic.Withdraw(matCardList[i]);
				}
			}

			// 아이템 갱신
			if (matItemList != null && matItemList.Count > 0)
			{
				for (int i = 0; i < matItemList.Count; i++)
				{
					NItemInven.sm_Instance.RemoveItem(matItemList[i].ToString());
				}
			}

			if (netUseMaterial != null)
			{
				for (int o = 0, Length = netUseMaterial.Count; o < Length; o++)
				{
					NItemInven.sm_Instance.RemoveItem(netUseMaterial[o].ItemSeq, (int)netUseMaterial[o].UseCount);
				}
			}

			if (NPanelTopMenu.sm_Instance)
			{
				// top gui update
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			if (NHeroSpecialComposeManager.sm_Instance)
			{
				NHeroSpecialComposeManager.sm_Instance.StartDirection();
			}
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	// 진화 단계 올리기
	public IEnumerator Process_CardPromoteUpdate()
	{
		CardPromoteUpdate cmdSend = new WebPacket.CardPromoteUpdate();
		cmdSend.Send(delegate
		{
		}
		);

		yield return null;
	}

	public virtual IEnumerator Process_CardRandLevel(string cardGuid)
	{
		CardRandLevel cmdSend = new WebPacket.CardRandLevel();
		cmdSend.UseReTry = false;	// 한번밖에 못함...
		cmdSend.SendPacket.card_seq = Convert.ToUInt64(cardGuid);
		cmdSend.Send(delegate
		{
			WebPacket.CardRandLevel.Response recv = cmdSend.RecvPacket;

			NUserInstance.sm_Instance.Ruby = recv.after_jewel;

			NCardInstance instance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);

			if (instance != null && NRtHeroManager.sm_RtInstance != null)
				NRtHeroManager.sm_RtInstance.StartCoroutine(NRtHeroManager.sm_RtInstance.RandomLevelPresent(instance, (int)recv.after_exp));

			// top gui update
			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			if (NCardEmotionManager.sm_Instance != null && NHeroManager.sm_Instance != null && NHeroManager.sm_Instance.m_PlayerList != null)
			{
				NPlayer[] players = NHeroManager.sm_Instance.m_PlayerList;
				NPlayer thisPlayer = null;
				for (int i = 0; i < players.Length; i++)
				{
					if (players[i] != null && players[i].CardInst != null)
					{
						if (players[i].CardInst.Card_Seq == Convert.ToUInt64(cardGuid))
						{
							thisPlayer = players[i];
							break;
						}
					}
				}

				if (thisPlayer != null)
				{
					List<NPlayer> partners = new List<NPlayer>();
					for(int i = 0; i < players.Length; i++)
					{
						NPlayer partner = players[i];

						if (partner != null && partner.CardInst != null && partner != thisPlayer)
							partners.Add(partner);
					}

					if(partners.Count > 0 && thisPlayer != null)
					{
						thisPlayer.ClearEmotion();
						NCardEmotionManager.sm_Instance.FeelEmotion(thisPlayer, NEmotion.PartnerIn, true, partners.ToArray(), true);
					}

					if(NRtHeroManager.sm_RtInstance != null && NRtHeroManager.sm_RtInstance.PlayerDetail != null)
					{
						NRtHeroManager.sm_RtInstance.PlayerDetail.ClearEmotion();
						NCardEmotionManager.sm_Instance.FeelEmotion(NRtHeroManager.sm_RtInstance.PlayerDetail, NEmotion.PartnerIn, true, partners.ToArray(), true);
					}
				}
			}
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	//! packet read는 card 순차 정렬해서 처리하면 좋을 듯.
	public IEnumerator Process_ExistedCardList()
	{
		WebPacket.CardLibrary cmdSend = new WebPacket.CardLibrary();
		cmdSend.SendPacket.start_index = Convert.ToUInt32(0);
		cmdSend.SendPacket.request_count = Convert.ToUInt32(0);	// request_count = 0 하면 서버에서 전체 카드 내려줌
		cmdSend.Send(delegate
		{
			WebPacket.CardLibrary.Response recv = cmdSend.RecvPacket;
			if (recv.card_list != null && NUserInstance.sm_Instance != null)
			{
				if (NUserInstance.sm_Instance)
				{
					NUserInstance.sm_Instance.ExistedCardData.Clear();	// 도감 정보시 기존 전체리스트를 제거해준다.
					// 서버에서 내려온 정보 Dictionary에 저장
					foreach (NCardLIbraryInfo info in recv.card_list)
						NUserInstance.sm_Instance.ExistedCardData.Add(Convert.ToUInt32(info.card_index), info);
				}
			}

			if (NGameBooksRootGuiVer2.sm_Instance)				// 영웅 도감
				NGameBooksRootGuiVer2.sm_Instance.UpdateGuiByChange();
			if (NCollectionDlg.sm_Instance != null)		    // 컬렉션(서비스홈) 영웅 도감 ui갱신
				NCollectionDlg.sm_Instance.UpdateGui();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	public IEnumerator Process_CardLockOrUnLock(string cardGuid, byte cardLock)
	{
		CardLockOrUnLock cmdSend = new WebPacket.CardLockOrUnLock();
		cmdSend.SendPacket.CardSeq = Convert.ToUInt64(cardGuid);
		cmdSend.SendPacket.IsLock = (cardLock == 0) ? false : true;
		cmdSend.Send(delegate
		{
			WebPacket.CardLockOrUnLock.Response recv = cmdSend.RecvPacket;

			if(recv.ret_code == WebResultCode.OK)
			{
				NCardInstance instance = null;
				if (NCardTroopInven.sm_Instance != null)
				{
					instance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
					if(instance!=null)
						instance.IsLock = (cardLock == 0) ? false : true;
				}

				if(NSceneHeroRootGui.sm_Instance != null && instance != null)
				    NSceneHeroRootGui.sm_Instance.HeroLock(true, instance);
			}
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}


	public IEnumerator Process_UnLockForUse(string cardGuid, bool unLockForContents = false)
	{
		CardUnLockForUse cmdSend = new WebPacket.CardUnLockForUse();
		cmdSend.SendPacket.CardSeq = Convert.ToUInt64(cardGuid);
		cmdSend.Send(delegate
		{
			WebPacket.CardUnLockForUse.Response recv = cmdSend.RecvPacket;
			if (recv.ret_code != WebResultCode.OK)
				return;

			// 사용가능하게 거의 초기화
			NCardInstance instance = null;
			if (NCardTroopInven.sm_Instance != null)
			{
				instance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardGuid);
			}

			if (instance != null)
			{
				for (int i = (int)NTroopsNo.TroopsNo_1; i < (int)NTroopsNo.TroopsNo_Max; ++i)
				{
					NCardTroopInven.sm_Instance.TroopDic.Withdraw(instance, (NTroopsNo)i);	// 부대배치에서 철회
					instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Base, (NTroopsNo)i);
				}
				instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
				instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Raid, NTroopsNo.TroopsNo_1);
				instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Tower, NTroopsNo.TroopsNo_1);
				instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Dragon, NTroopsNo.TroopsNo_1);
				for (var troop = NTroopsNo.TroopsNo_1; troop < NTroopsNo.TroopsNo_Max; ++troop) instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_Invade, troop);
				instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1);
				instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
				instance.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_GuildWar, NTroopsNo.TroopsNo_1);
				NCardTroopInven.sm_Instance.TroopDic.TroopJoin(instance);
				instance.IsLock = false;
				if (NHeroDetailInfoGui.sm_Instance)
				{
					NPlayer player = null;
					if (NRtHeroManager.sm_RtInstance != null)
						player = NRtHeroManager.sm_RtInstance.PlayerDetail;
					if (player != null)
						player.BuildPlayerNoModel(instance);
					NHeroDetailInfoGui.sm_Instance.Init(instance, player);
				}

				if (unLockForContents == false)
				{
					if (NSceneHeroRootGui.sm_Instance != null)
					{
						NSceneHeroRootGui.sm_Instance.SetHeroDetailMode(NSceneHeroRootGui.NHeroDetailMode.Deck); // 부대 편성으로 보낸다.
					}
				}
				NNotice.OpenNotice(NUtil.Localize("Message_Transcend_StateClear_Suceess"));
			}

			if (NHeroDeckInvenGui.sm_Instance)
			{
				// 보유 카드 ui 갱신
				NHeroDeckInvenGui.sm_Instance.UpdateGui();
			}

			if (NPanelHeroOverlapDlg.sm_Instance)
			{
				NPanelHeroOverlapDlg.sm_Instance.UpdateGui();
			}

			if (NHeroDeckInfoGui.sm_Instance)
			{
				// 부대 편성 ui 갱신
				NHeroDeckInfoGui.sm_Instance.UpdateTroop();
			}

			if (NSpecialComposeUseMaterialGui.sm_Instance != null)
			{
				NSpecialComposeUseMaterialGui.sm_Instance.UpdateGui();
			}
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	// 코스튬 데이터 : 초회 요청만! 변경된 카드만 갱신됨
	public IEnumerator Process_CardCostumeList(List<uint> card_groups)
	{
		CardCostumeList cmdSend = new WebPacket.CardCostumeList();
		cmdSend.SendPacket.card_groups = card_groups;
		cmdSend.Send(delegate
		{
			WebPacket.CardCostumeList.Response recv = cmdSend.RecvPacket;
			if (NCostumeInven.sm_Instance != null)
				NCostumeInven.sm_Instance.SetCostumeData(card_groups, recv.costumeList);

			if (NSceneCostumeSetRootGui.sm_Instance)
				NSceneCostumeSetRootGui.sm_Instance.UpdateGui();
			if (NSceneCostumeRootGui.sm_Instance)
				NSceneCostumeRootGui.sm_Instance.UpdateGui();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	//! 코스튬 착용
	public IEnumerator Process_CardCostumeEquip(ulong card_seq, uint costume_index)
	{
		CardCostumeEquip cmdSend = new WebPacket.CardCostumeEquip();
		cmdSend.SendPacket.card_seq = card_seq;
		cmdSend.SendPacket.costume_index = costume_index;
		cmdSend.Send(delegate
		{
			WebPacket.CardCostumeEquip.Response recv = cmdSend.RecvPacket;

			// 응답값을 코스튬 인벤에 반영
			if (sm_Session != null)
			{
				if (NCardTroopInven.sm_Instance != null)
				{
					NCardInstance instance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(card_seq);
					if (instance != null)
						instance.BaseInfo.costume_index = (uint)costume_index;

					// hero 정보 갱신
					if (NCostumeManager.sm_Instance != null)
						NCostumeManager.sm_Instance.StartSceneDetail();

					if(costume_index > 0)
					{
						NCostumeData costumeData = NDataManager.sm_Instance.FindCostumeData((int)costume_index);
						if(costumeData != null)
							NNotice.OpenNotice(string.Format(NUtil.Localize("COSTUME_Dress"), NUtil.Localize(costumeData.m_CostumeName)));
					}
					else
						NNotice.OpenNotice(NUtil.Localize("COSTUME_Undress"));
				}
			}
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}


	//! 승계
	public IEnumerator Process_CardHeirEnhance(ulong heri_card_seq, List<ulong> mat_card_seq_list, bool isLevelUp)
	{
		CardHeirEnhance cmdSend = new WebPacket.CardHeirEnhance();
		cmdSend.SendPacket.heri_card_seq = heri_card_seq;
		cmdSend.SendPacket.mat_card_seq_list = mat_card_seq_list;
		cmdSend.SendPacket.isLevelUp = isLevelUp;
		cmdSend.Send(delegate
		{
			WebPacket.CardHeirEnhance.Response recv = cmdSend.RecvPacket;

			if(NUserInstance.sm_Instance)
				NUserInstance.sm_Instance.Gold = recv.after_gold;

			NCardInstance instance = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(heri_card_seq);
			if (instance != null)
			{
				NSuccessorManager.sm_LastSuccessorPoint = Convert.ToInt32(instance.SuccessorPoint);
				NSuccessorManager.sm_LastSuccessorLevel = Convert.ToInt32(instance.SuccessorLevel);

				instance.SuccessorPoint = recv.heri_point;
				instance.SuccessorLevel = recv.heri_level;
			}

			foreach (NCardInstance matInstance in sm_Session.m_SelectCardInstList)
			{
				NCardTroopInven.sm_Instance.TroopDic.Withdraw(matInstance);	// 부대 해제
			}

			if (NHeroDeckInvenGui.sm_Instance != null)
				NHeroDeckInvenGui.sm_Instance.UpdateGui();

			if (NPanelTopMenu.sm_Instance)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			// 승계 성공/실패 ui 적용하자
			if (NSuccessorManager.sm_Instance)
			{
				NSuccessorManager.sm_Instance.BackUp_MaterialCards();
				NSuccessorManager.sm_Instance.StartEnhancePresent(isLevelUp);
			}

			if (NSceneSuccessorRootGui.sm_Instance)
			{
				NSceneSuccessorRootGui.sm_Instance.ClearMat();
				NSceneSuccessorRootGui.sm_Instance.UpdateCount();
			}

			m_SelectCardInstList.Clear();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	#region dungeon
	public IEnumerator Process_DailyDungeonClear(float waitTime, NGameResult gameResult)
	{
		NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);

		DailyDungeonClear cmdSend = new WebPacket.DailyDungeonClear();
		cmdSend.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		cmdSend.SendPacket.result.stageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
		cmdSend.SendPacket.result.result = gameResult;
		if(NGameManager.sm_GameManager)
			cmdSend.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();

		cmdSend.Send(delegate
		{
			// 나간게 아닐때
			if (gameResult != NGameResult.EXIT)
			{
				if (gameResult != NGameResult.FAIL)
				{
					// 루비 info 갱신
					if (NUserInstance.sm_Instance)
						NUserInstance.sm_Instance.Ruby = cmdSend.RecvPacket.AfterRuby;

					if (NItemInven.sm_Instance != null && cmdSend.RecvPacket.freeTicket != null && cmdSend.RecvPacket.freeTicket.ItemSeq > 0)
					{
						NItemInven.sm_Instance.RemoveItem(cmdSend.RecvPacket.freeTicket.ItemSeq, (int)cmdSend.RecvPacket.freeTicket.UseCount);
					}
				}

				DailyDungeonClear.Response recv = cmdSend.RecvPacket;
				NStageInstance.sm_Instance.ResultGameData.Clear();
				NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);
				if (gameResult == NGameResult.CLEAR)
				{
					// 마지막 경험치, 등급 설정
					if (NUserInstance.sm_Instance != null)
						NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;

					// 결과 정보 세팅
					NStageInstance.sm_Instance.ResultGameData.baseInfo = recv.game_result;
					NUserInstance.ApplyRewardDatas(recv.game_result.reward_data_list.ToArray());	//경험치, 재화, 카드, 아이템

					if (NGameManager.sm_GameManager)
					{
						NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
					}
					else if(!IsLoadingScene())
					{
						if (NManagerBase.sm_BaseInstance != null)
							NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
					}
				}
				else
				{
					if (NGameManager.sm_GameManager)
						NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
				}
			}
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	public IEnumerator Process_DailyDungeonStart(System.DayOfWeek DayOfWeek, byte isRuby, NetUseMaterial material)
	{
		DailyDungeonStart cmdSend = new WebPacket.DailyDungeonStart();
		cmdSend.SendPacket.StageIndex = NUtil.IntToUint((int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
		cmdSend.SendPacket.dayOfWeek = DayOfWeek;
		cmdSend.SendPacket.difficultyType = NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty;
		cmdSend.SendPacket.select_troops_no = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;
		cmdSend.SendPacket.isRuby = isRuby;
		cmdSend.SendPacket.freeTicket = material;
		cmdSend.Send(delegate
		{
			NStageInstance.sm_Instance.TryGameData.m_GameKey = cmdSend.RecvPacket.GameKey;
			NStageInstance.sm_Instance.TryGameData.m_HackCheck = cmdSend.RecvPacket.check;
			NStageInstance.sm_Instance.TryGameData.m_WaveTrapList = null;
			NStageInstance.sm_Instance.TryGameData.m_RewardCardIndexList = cmdSend.RecvPacket.rewardCardIndexList;
			
			NStageInstance.sm_Instance.OnProcess_DailyDungeonStart();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}
	#endregion dungeon


	public IEnumerator Process_DailyDungeonInfo()
	{
		DailyDungeonInfo cmdSend = new WebPacket.DailyDungeonInfo();
		cmdSend.Send(delegate
		{
			DailyDungeonInfo.Response recv = cmdSend.RecvPacket;
			if (NDailyDungeonManager.sm_Instance != null)
			{
				NDailyDungeonManager.sm_Instance.RemainTimer(recv.CanFreeStart);
				NDailyDungeonManager.sm_Instance.PlayCount = recv.DailyStartCount;
			}
			// 만약 정보창 뜨고 있으면 count도 변경하자.
			if (NPanelTopMenu.sm_Instance != null)
				NPanelTopMenu.sm_Instance.UpdateWealtInfo();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}
	// game event

	public IEnumerator Process_GameEventClear(NEventType eventType, int eventNum, int clearStep)
	{
		EventClear cmdSend = new WebPacket.EventClear();
		cmdSend.SendPacket.eventType = eventType;
		cmdSend.SendPacket.eventNum = eventNum;
		cmdSend.SendPacket.clearStep = clearStep;
		cmdSend.Send(delegate
		{
			EventClear.Response recv = cmdSend.RecvPacket;

			if (NEventInven.sm_Instance != null)
			{
				NEventInven.sm_Instance.SetEventInfo(recv.netEventInfo);
			}

			bool bGetAchiveReward = false;
			switch (recv.netEventInfo.eventType)
			{
				case NEventType.ExchangeObject:
					if(NEventInven.sm_Instance.EventItemCount != recv.netEventInfo.UserData1)	// 경품 교환카드 수가 바뀌었으면
					{
						bGetAchiveReward = true;	//보상 우편왔다는 메시지 띄워주기.
						NNotice.OpenNotice(NUtil.Localize("Message_Achievement_Send_Post"));
					}
					// update event item count
					NEventInven.sm_Instance.EventItemCount = recv.netEventInfo.UserData1;
					break;
				case NEventType.LoginTimeReward:	//접속 보상
					bGetAchiveReward = true;
					//보상을 받았더라도 메일을 가야됨.
					NNotice.OpenNotice(NUtil.Localize("Message_Achievement_Send_Post"));
					if (NEventInven.sm_Instance != null)
					{
						NEventInven.sm_Instance.InitTodayJoinTime();
					}
					break;
				case NEventType.None: // 구슬 100개 모으면 보상 그런 거 
					break;
				default:
					bGetAchiveReward = true;
					NNotice.OpenNotice(NUtil.Localize("Message_Achievement_Send_Post"));
					break;
			}

			if (bGetAchiveReward && NPostInven.sm_Instance != null)
				NPostInven.sm_Instance.Request_GetPostList(true);

			if (NEventDlg.sm_Instance != null)
				NEventDlg.sm_Instance.UpdateGui();

			if (NSceneLobbyRootGui.sm_Instance != null)
				NSceneLobbyRootGui.sm_Instance.UpdateNewMarks();

		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	//! 이벤트 : 주사위
	public IEnumerator Process_EventThrowDice(NEventDiceGui eventDiceGui)
	{
		EventThrowDice cmdSend = new WebPacket.EventThrowDice();
		cmdSend.Send(delegate
		{
			EventThrowDice.Response recv = cmdSend.RecvPacket;

			if (NEventInven.sm_Instance != null)
			{
				// 주사위 응답값 반영
				NEventInven.sm_Instance.SetEventInfo(recv.netEventInfo);
			}

			// ui 갱신은 update에서 하고 있구만...중복이네... 툴팁 때문에 추가함...
			if (NEventDlg.sm_Instance != null)
				NEventDlg.sm_Instance.UpdateGui();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	//! 이벤트 : 룰렛
	public IEnumerator Process_EventRoulette(NEventRouletteGui eventRouletteGui)
	{
		EventRoulette cmdSend = new WebPacket.EventRoulette();
		cmdSend.Send(delegate
        {
			EventRoulette.Response recv = cmdSend.RecvPacket;

            if (NEventInven.sm_Instance != null)
            {
                NEventInven.sm_Instance.SetEventInfo(recv.netEventInfo);
            }

			// ui 갱신은 update에서 하고 있구만...중복이네... 툴팁 때문에 추가함...
			if (NEventDlg.sm_Instance != null)
				NEventDlg.sm_Instance.UpdateGui();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}
	
	
	//! 이벤트 : 코인 게임
	public IEnumerator Process_EventCoindozer(int nor_coin, int star_coin, int box, int ruby, int gold)
	{
		EventCoindozer cmdSend = new WebPacket.EventCoindozer();
		cmdSend.IsScreenCover = false;
		cmdSend.SendPacket.Need_Coin = (uint)nor_coin;
		cmdSend.SendPacket.Add_Star = (uint)star_coin;
		cmdSend.SendPacket.Box_Reward = (uint)box;
		cmdSend.SendPacket.Ruby_Reward = (uint)ruby;
		cmdSend.SendPacket.Goldbar_Reward = (uint)gold;
		cmdSend.Send(delegate
		{
			EventCoindozer.Response recv = cmdSend.RecvPacket;

			if (NEventInven.sm_Instance != null)
			{
				// netEventInfo 에 userData1~5 까지 추가해서 사용! 
				NEventInven.sm_Instance.SetEventInfo(recv.netEventInfo);
			}
			if (NSceneCoinDozerRootGui.sm_Instance != null)
				NSceneCoinDozerRootGui.sm_Instance.UpdateGui();

		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}
	
	//! 이벤트 : 코인 게임 룰렛
	public IEnumerator Process_EventCoindozerRoulette()
	{
		EventCoindozerRoulette cmdSend = new EventCoindozerRoulette();
		cmdSend.Send(delegate
		{
			EventCoindozerRoulette.Response recv = cmdSend.RecvPacket;

			if (NEventInven.sm_Instance != null)
			{
				NEventInven.sm_Instance.SetEventInfo(recv.netEventInfo);
			}
			
			if (NCoinDozerManager.sm_CoinDozerManager)
			{
				NCoinDozerManager.sm_CoinDozerManager.PlayRollingReward(recv.RollingReward);
			}

			// ui 갱신은 update에서 하고 있구만...중복이네... 툴팁 때문에 추가함...
			if (NSceneCoinDozerRootGui.sm_Instance != null)
				NSceneCoinDozerRootGui.sm_Instance.UpdateGui();
		}
		);

		yield return null;	// 이렇게 해야 compiler warning이 안남..
	}

	#region FriendInfo

	public IEnumerator Process_FriendList()
	{
		FriendList cmdSend = new FriendList();
		cmdSend.Send(delegate
		{
			if (NFriendInven.sm_Instance != null)
				NFriendInven.sm_Instance.RecvPacket_FriendList(cmdSend.RecvPacket);
		}
		);

		yield return null;
	}

	//! 3.친구 신청한 리스트 보기
	public IEnumerator Process_FriendRequestRecvList()
	{
		FriendRequestRecvList cmdSend = new FriendRequestRecvList();
		cmdSend.Send(delegate
		{
			if (NFriendInven.sm_Instance != null)
				NFriendInven.sm_Instance.RecvPacket_FriendRequestRecvList(cmdSend.RecvPacket);
		}
		);

		yield return null;
	}

	//! 4.내가 친구 신청한 리스트 보기 ( List<FriendInfoWithCard> )
	public IEnumerator Process_FriendRequestSendList()
	{
		FriendRequestSendList cmdSend = new FriendRequestSendList();
		cmdSend.Send(delegate
		{

			if (NFriendInven.sm_Instance != null)
				NFriendInven.sm_Instance.RecvPacket_FriendRequestSendList(cmdSend.RecvPacket);
		}
		);

		yield return null;
	}

	public IEnumerator Process_FriendRecommendList()
	{
		FriendRecommendList cmdSend = new FriendRecommendList();
		cmdSend.Send(delegate
		{
			//친구 추천                        
			NFriendInven.sm_Instance.RecvPacket_FriendRecommendList(cmdSend.RecvPacket);
		}
		);

		yield return null;
	}

	public IEnumerator Process_FriendDelete(string friend_id)
	{
		FriendDelete cmd = new FriendDelete();
		cmd.SendPacket.friend_seq = NEncoder.StrToULong(friend_id);

		cmd.Send(delegate
		{
			List<NFriendInstance> friends = NFriendInven.sm_Instance.m_GameFriendDictionary;

			var targetFriend = friends.Find(f => f.friend_id == friend_id);

			if (targetFriend != null)
				friends.Remove(targetFriend);

			if (NSceneFriendRootGui.sm_Instance != null)
				NSceneFriendRootGui.sm_Instance.UpdaeFriendList(FriendListType.GameFriend);
		}
		);

		yield return null;
	}

	#endregion
}
