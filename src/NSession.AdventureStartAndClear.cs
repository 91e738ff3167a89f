/*
 * Turns server replies for stage start, wave clear and stage end into client state for the
 * adventure, crystal dungeon, event, infinity tower and quest modes. Each coroutine fills a
 * WebPacket request from the shared NStageInstance.TryGameData and the deck, calls Send with a
 * callback, and yields once; the reply is handled in that callback. Start replies store the game
 * key, trap list and drop info in TryGameData, which later wave and clear requests read back.
 * Clear replies reset and refill ResultGameData, apply rewards and card experience, and move the
 * game manager to the clear or fail state. Without a game manager, the handler returns to the
 * lobby unless a scene is loading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public partial class NSession : MonoBehaviour
{
	/// <summary>
	/// Handles an adventure clear reply after it has arrived, reading both the sent request and the
	/// received reply from the AdventureClear sender. It updates progress, stars, rewards, card
	/// experience, repeat-play stop options and attendance. EXIT results return at once and change
	/// nothing.
	/// </summary>
	void ProcessGameResult(NGameResult gameResult, WebPacket.AdventureClear sender, float waitTime = 0.0f)
	{
		if (gameResult == NGameResult.EXIT)
			return;

		var recv_packet = sender.RecvPacket;
		var stage_data = NStageInstance.sm_Instance.TryGameData.TryStageData;

		// ResultGameData is cleared before any field is set, so nothing from the previous run
		// shows on the result screen; Success is then set again, because Clear may have reset it.
		NStageInstance.sm_Instance.ResultGameData.Clear();
		NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

		if (NAchieveInven.sm_Instance != null && NGameManager.sm_GameManager != null)
		{
			// Each kill counter entry adds its count to the total for its card index. An entry
			// whose class is the boss class is also added to a separate boss map. Null entries are
			// skipped.
			Dictionary<uint, uint> dicMonsterIndex2Count = new Dictionary<uint, uint>();
			Dictionary<uint, uint> dicMonsterIndex2CountBoss = new Dictionary<uint, uint>();
			foreach (var pair in NGameManager.sm_GameManager.m_kill_counter)
			{
				var killInfo = pair.Value;
				if (killInfo == null) continue;

				// A monster killed in two classes has an entry per class; their counts are added.
				if (dicMonsterIndex2Count.ContainsKey(killInfo.card_index))
					dicMonsterIndex2Count[killInfo.card_index] += (uint)killInfo.count;
				else
					dicMonsterIndex2Count.Add(killInfo.card_index, (uint)killInfo.count);
				if (killInfo.card_class == NConstantsCS.Troops.Mob_Class_Boss)
				{
					dicMonsterIndex2CountBoss.Add(killInfo.card_index, (uint)killInfo.count);
				}
			}
		}


		if (gameResult == NGameResult.CLEAR)
		{
			bool nShowPerfectClearMsg = false;
			if( NUserInstance.sm_Instance != null )
			{
				// The highest cleared adventure stage comes from the reply's adv_progress, not
				// from the local stage index.
				NUserInstance.sm_Instance.BaseInfo.highest_clear_advstage_index = (uint)recv_packet.adv_progress;
				// The user's experience is saved before rewards are applied, so the result screen
				// has the value from before this clear.
				NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;

				if (stage_data != null)
				{
					// The old star count is read before it is overwritten. A perfect-chapter check
					// only runs when this clear raises the stars to MAX_CLEAR_STAR, for example
					// from 2 to the maximum, and not when a clear repeats an earlier maximum.
					var oldStarCount = NUserInstance.sm_Instance.GetStageClearStar((int)stage_data.m_StageIndex);
					NUserInstance.sm_Instance.SetStageClearStar((int)stage_data.m_StageIndex, (byte)sender.SendPacket.star);

					if (oldStarCount < sender.SendPacket.star && sender.SendPacket.star == NConstantsCS.AdventureDefine.MAX_CLEAR_STAR)
					{
						nShowPerfectClearMsg = NUserInstance.sm_Instance.IsPerfectChapterClear((int)stage_data.m_Chapter, NUserInstance.sm_Instance.LastLevelOfDifficulty);
					}
				}

				if (NAdventureInven.sm_Instance != null)
				{
					// The epic spawn charge is stored under the user's last chapter and
					// difficulty, not under the cleared stage's own chapter.
					int nstageChapter = NUserInstance.sm_Instance.LastChapter;
					NLevelOfDifficulty difficulty = (NLevelOfDifficulty)NUserInstance.sm_Instance.LastLevelOfDifficulty;
					NAdventureInven.sm_Instance.SetEpicSpawnCharge(nstageChapter, difficulty, sender.RecvPacket.epic_monster_charge);
				}
			}

			NStageInstance.sm_Instance.ResultGameData.baseInfo = recv_packet.game_result;
			NStageInstance.sm_Instance.ResultGameData.m_IsBonusExcess = recv_packet.is_card_level_max;

			//스테이지 결과창에 출력할 리빙 스톤을 세션에 기록함
			if (sender.SendPacket.lives_deck != null)
			{
				// The living deck sent in the request is kept as strings for the result screen;
				// each card sequence becomes its decimal text, so 1024 becomes "1024".
				NStageInstance.sm_Instance.Deck_Lives = Array.ConvertAll(sender.SendPacket.lives_deck.ToArray(), Convert.ToString);
			}

			if (recv_packet.game_result != null && recv_packet.game_result.reward_data_list != null && recv_packet.game_result.reward_data_list.Count > 0)
			{
				// Rewards go to the repeat-play tally first, then are applied to the user and
				// broadcast to chat, but only when the reply holds at least one reward.
				if (NRepeatGameInven.sm_Instance)
				{
					NRepeatGameInven.sm_Instance.AddRepeatRewards(recv_packet.game_result.reward_data_list);
				}

				NetRewardData[] rewardData = recv_packet.game_result.reward_data_list.ToArray();
				NUserInstance.ApplyRewardDatas(rewardData);
				NChatManager.Broadcast_Chat(NBroadcastChatWay.Adventrue, rewardData);
			}

			// 獲得カードの情報
			if (recv_packet.cardInfoList != null)
			{
				for (int i = 0; i < recv_packet.cardInfoList.Count; i++)
				{
					var cardInfo = recv_packet.cardInfoList[i];
					// Entries that are null or have card sequence 0 are skipped.
					if (cardInfo == null || cardInfo.card_seq == 0) continue;

					int nAddCardExp = 0;
					NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardInfo.card_seq);
					if (cardInst != null)
					{
						// The experience gained is the reply's total minus the locally held total;
						// for example, 500 against 420 gives 80. A card missing from the troop
						// dictionary reports 0 to the repeat-play HeroMaxLevel check.
						nAddCardExp = (int)cardInfo.card_exp - cardInst.m_CardExp;
						cardInst.m_CardExp = (int)cardInfo.card_exp;
					}

					if (NRepeatGameInven.sm_Instance != null)
					{
						NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.HeroMaxLevel, nAddCardExp, cardInfo.card_seq.ToString());
					}
				}

				// The wave level-up runs only after every card's experience has been updated from
				// the reply.
				NStageInstance.sm_Instance.ProcWaveLevelUp();
			}

			// The stored adventure depth is read before SetStageDepth below changes it, so the
			// comparison uses the depth from before this clear.
			int LastClearStage = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Adventure);
			int nCurrentStage = 0;
			if (NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
			{
				nCurrentStage = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
			}

			// A clear counts as first only when the stage index is above the deepest cleared
			// stage; for example, depth 14 and stage 15 gives true, and replaying stage 12 gives
			// false.
			bool is_first_clear = LastClearStage < nCurrentStage;
			NStageInstance.sm_Instance.ResultGameData.m_IsFistClear = is_first_clear;
			if (is_first_clear)
			{
				NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Adventure, nCurrentStage, true);

				var clear_stage = NDataManager.sm_Instance.FindStageData(nCurrentStage);
				var next_stage = NDataManager.sm_Instance.FindStageData(nCurrentStage + 1);
				// The last-played world, difficulty, chapter and stage move to the next stage only
				// when that stage exists, its world is not locked, and it starts a new chapter or
				// a higher difficulty. The next stage in the same chapter leaves them unchanged.
				if (clear_stage != null && next_stage != null)
				{
					NWorldData world_data = NDataManager.sm_Instance.FindWorldDataMap((int)next_stage.m_World);
					if (world_data != null && world_data.m_LockWorkd == false)
					{
						if ((clear_stage.m_Chapter < next_stage.m_Chapter) || (clear_stage.m_LevelOfDifficulty < next_stage.m_LevelOfDifficulty))
						{
							NUserInstance.sm_Instance.LastAdvWorld = (int)next_stage.m_World;
							NUserInstance.sm_Instance.LastLevelOfDifficulty = (int)next_stage.m_LevelOfDifficulty;
							NUserInstance.sm_Instance.LastChapter = (int)next_stage.m_Chapter;
							NUserInstance.sm_Instance.LastAdvStage = (int)next_stage.m_StageIndex;
						}
					}
				}


				if (nCurrentStage == 3) //튜토리얼 제 3 스테이지
				{
					NetTutorialInfo tutoInfo = NUserInstance.sm_Instance.GetTutorialInfo(40);
				    if( tutoInfo.TutorialState.HasFlag(NTutorialState.TutorialClear) == true )
					{
					}
				}

				// The first clear of stage 10 always allows the review prompt; the first clear of
				// stage 20 allows it only when Review_Later is set.
				if (nCurrentStage == 10)
				{
					NConfigManager.Review_Possible = true;
				}

				if (NConfigManager.Review_Later && nCurrentStage == 20)
				{
					NConfigManager.Review_Possible = true;
				}

				int N_Chapter = 1;
				int N_Stage = 1;

				// Stages 1 to 20 are split into chapter and stage, ten stages per chapter. For
				// example, 15 gives chapter 2, stage 5; 10 gives remainder 0, so chapter 1, stage
				// 10; 20 gives chapter 2, stage 10. Stages outside that range keep 1 and 1.
				if (nCurrentStage > 0 && nCurrentStage <= 20)
				{
					N_Stage = nCurrentStage % 10;
					if (N_Stage == 0)
					{
						N_Chapter = nCurrentStage / 10;
						N_Stage = 10;
					}
					else
					{
						N_Chapter = nCurrentStage / 10 + 1;
					}

					string szEvent = string.Format("first_clear_{0:D2}_{1:D2}", N_Chapter, N_Stage);
				}
			}

			if (NCrystalInven.sm_Instance != null)
			{
				if (stage_data != null)
				{
					// The reply's crystal charge is stored under the cleared stage's chapter.
					NCrystalInven.sm_Instance.SetCrystalChargePoint((int)stage_data.m_Chapter, recv_packet.charge_point);
				}

				if (NRepeatGameInven.sm_Instance != null)
				{
					bool nCheckStopEvent = false;
					// The FullEpicGauge stop option's target is used as the key into the crystal
					// charge points. A gauge of 100 or more reports that target to the repeat-play
					// stop logic; a target of 0 or below skips the check.
					int nEpicMaxStage = NRepeatGameInven.sm_Instance.GetStopOptionTarget(NRepeatGameInven.RepeatStopOption.StopOption.FullEpicGauge);
					if (nEpicMaxStage > 0)
					{
						int nCurEpicGauge = NCrystalInven.sm_Instance.GetCrystalChargePoint(nEpicMaxStage);
						if (nCurEpicGauge >= 100)
						{
							NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.FullEpicGauge, nEpicMaxStage, string.Empty);
						}
					}
				}
			}

			if (NGameManager.sm_GameManager)
			{
				// With a game manager, the clear state is entered through a coroutine that uses
				// waitTime. Without one, the client returns to the lobby unless a scene is already
				// loading.
				NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear,	waitTime));
			}
			else
			{
				if (!IsLoadingScene())
				{
					if (NManagerBase.sm_BaseInstance != null)
					{
						NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
					}
				}
			}

			// The world-clear notice is only considered on a first clear that completes the
			// stage's world at its difficulty. Easy, Normal and Epic each have their own notify
			// type; any other difficulty adds no notice.
			if( is_first_clear && NUserInstance.sm_Instance.IsClearAdventure(stage_data.m_World, stage_data.m_LevelOfDifficulty) )
			{
				NWorldData worldData = null;

				if (NDataManager.sm_Instance)
					worldData = NDataManager.sm_Instance.FindWorldDataMap((int)stage_data.m_World);

				if (worldData != null && NNotifyInven.sm_Instance != null)
				{
					if (stage_data.m_LevelOfDifficulty == NLevelOfDifficulty.Easy)
					{
						NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.ClearAdv_Easy, worldData.GetWorldName());
					}
					else if (stage_data.m_LevelOfDifficulty == NLevelOfDifficulty.Normal)
					{
						NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.ClearAdv_Normal, worldData.GetWorldName());
					}
					else if (stage_data.m_LevelOfDifficulty == NLevelOfDifficulty.Epic)
					{
						NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.ClearAdv_Epic, worldData.GetWorldName());
					}
				}
			}
		}
		else
		{
			if (NGameManager.sm_GameManager)
			{
				// A non-clear result switches to the fail state right away, with no wait.
				NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
			}
		}

		if (NRepeatGameInven.sm_Instance != null)
		{
			// Every finished run, clear or fail, adds one to the repeat count.
			NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount, 1, string.Empty);
			// The Defeat stop option gets 1 for a fail, minus ADVENTURE_REPEAT_FAILED_COUNT for a
			// clear, and 0 for any other result.
			int nDefeatCount = gameResult == NGameResult.FAIL ? 1 : (gameResult == NGameResult.CLEAR ? -NConstants.ADVENTURE_REPEAT_FAILED_COUNT : 0);
			NRepeatGameInven.sm_Instance.Update_RepeatGame(NRepeatGameInven.RepeatStopOption.StopOption.Defeat, nDefeatCount, string.Empty);
			NRepeatGameInven.sm_Instance.Update_WealthRepeatGame();
		}

		// Attendance info is applied after all other handling, whenever the reply carries it,
		// whatever the result.
		if (recv_packet.attendence != null)
		{
			NUserInstance.sm_Instance.SetAttendenceInfo(recv_packet.attendence);
		}
	}

	/// <summary>
	/// Reports the end of a crystal dungeon run with the game key, stage, result, play time and
	/// kill counts. On a clear it also sends the living and dead decks; the reply callback then
	/// fills the result data and changes the game state.
	/// </summary>
	public IEnumerator Process_AdventureDungeonClear(float waitTime, NGameResult gameResult)
	{
		var sender = new WebPacket.AdventureDungeonClear();

		sender.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		sender.SendPacket.result.stageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
		sender.SendPacket.result.result = gameResult;
		if (NGameManager.sm_GameManager)
		{
			sender.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();
		}

		//業績 useValue 追加対応
		if (NGameManager.sm_GameManager != null)
		{
			sender.SendPacket.monster_kill = NGameManager.sm_GameManager.GetKillCount();
			// The boss kill count is the kill count filtered by the boss class value, cast to
			// ushort.
			sender.SendPacket.boss_monster_kill = NGameManager.sm_GameManager.GetKillCount((ushort)NConstantsCS.Troops.Mob_Class_Boss);
		}

		// On a clear every deck slot with card data goes into exactly one list: the living deck or
		// the dead deck.
		// A slot is living only when it has a player, a card with a sequence above 0, base info,
		// and the Live state.
		if (sender.SendPacket.result.result == NGameResult.CLEAR)
		{
			// The deck lists are created only on a clear, so other results send no lists, and the
			// callback's null check then skips the living deck.
			sender.SendPacket.lives_deck = new List<ulong>();
			sender.SendPacket.death_deck = new List<ulong>();

			if (NDeckManager.sm_Instance != null)
			{
				foreach (NPlayerStateInfo playerStateInfo in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (playerStateInfo.m_Player != null && playerStateInfo.m_Player.CardInst != null && playerStateInfo.m_Player.CardInst.Card_Seq > 0
						&& playerStateInfo.m_Player.CardInst.BaseInfo != null && playerStateInfo.m_Player.m_PlayerState == NPlayerState.Enable)
					{
						sender.SendPacket.lives_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
					}
					else if (playerStateInfo.m_Player.CardInst != null && playerStateInfo.m_Player.CardInst.BaseInfo != null)
					{
						sender.SendPacket.death_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
					}
				}
			}
		}

		sender.Send(delegate ()
		{
			if (gameResult == NGameResult.EXIT)
				return;

			var recv_packet = sender.RecvPacket;
			var stage_data = NStageInstance.sm_Instance.TryGameData.TryStageData;

			// As in the adventure handler, ResultGameData is cleared first and Success is set
			// again.
			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

			if (sender.SendPacket.lives_deck != null)
			{
				// The living deck is copied for the result screen before the result check, but it
				// only exists when the run was a clear.
				NStageInstance.sm_Instance.Deck_Lives = Array.ConvertAll(sender.SendPacket.lives_deck.ToArray(), Convert.ToString);
			}

			if (gameResult == NGameResult.CLEAR)
			{
				if (NUserInstance.sm_Instance != null && NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.ResultGameData != null)
				{
					NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;
				}

				NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;
				NStageInstance.sm_Instance.ResultGameData.baseInfo = recv_packet.game_result;

				// Rewards are applied whenever the list exists, even if it is empty.
				if (recv_packet.game_result != null && recv_packet.game_result.reward_data_list != null)
				{
					NUserInstance.ApplyRewardDatas(recv_packet.game_result.reward_data_list.ToArray());
				}

				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
				}
				else
				{
					if (!IsLoadingScene())
					{
						if (NManagerBase.sm_BaseInstance != null)
						{
							NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
						}
					}
				}
			}
			else
			{
				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
				}
			}
		});

		yield return null;
	}

	/// <summary>
	/// Reports an event stage end. Any open yes/no message box is closed first. Success is set
	/// before sending, then set again after the callback clears the result data. On a clear the
	/// reply's rewards and card experience are applied, and the event depth is set to the current
	/// stage.
	/// </summary>
	public IEnumerator Process_EventClear(float waitTime, NGameResult gameResult)
	{
		if (NMessageBoxYesNo.sm_Instance != null)
		{
			NMessageBoxYesNo.sm_Instance.CloseMessageBox();
		}

		NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;
		var sender = new WebPacket.EventStageClear();

		sender.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		sender.SendPacket.result.stageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
		sender.SendPacket.result.result = gameResult;
		if (NGameManager.sm_GameManager)
		{
			sender.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();
		}

		if (gameResult == NGameResult.CLEAR)
		{
			if (NDeckManager.sm_Instance != null)
			{
				// Both deck lists are built only on a clear, and only when the deck manager
				// exists.
				sender.SendPacket.lives_deck = new List<ulong>();
				sender.SendPacket.death_deck = new List<ulong>();
				foreach (NPlayerStateInfo playerStateInfo in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (playerStateInfo.m_Player != null && playerStateInfo.m_Player.CardInst != null && playerStateInfo.m_Player.CardInst.Card_Seq > 0
						&& playerStateInfo.m_Player.CardInst.BaseInfo != null && playerStateInfo.m_Player.m_PlayerState == NPlayerState.Enable)
					{
						sender.SendPacket.lives_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
					}
					else if (playerStateInfo.m_Player.CardInst != null && playerStateInfo.m_Player.CardInst.BaseInfo != null)
					{
						sender.SendPacket.death_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
					}
				}
			}
		}

		sender.Send(delegate ()
		{
			if (gameResult == NGameResult.EXIT)
				return;

			WebPacket.EventStageClear.Response recvPacket = sender.RecvPacket;
			NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

			if (gameResult == NGameResult.CLEAR)
			{
				NStageInstance.sm_Instance.ResultGameData.baseInfo = recvPacket.game_result;

				if (sender.SendPacket.lives_deck != null)
				{
					NStageInstance.sm_Instance.Deck_Lives = Array.ConvertAll(sender.SendPacket.lives_deck.ToArray(), Convert.ToString);
				}

				if (recvPacket.game_result != null && recvPacket.game_result.reward_data_list != null)
				{
					NUserInstance.ApplyRewardDatas(recvPacket.game_result.reward_data_list.ToArray());
				}

				int nCurrentStage = 0;
				if( NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null )
				{
					nCurrentStage = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
				}

				// The event depth is set to the played stage on every clear; unlike the adventure
				// path, it is not compared with the stored depth. If the stage data is missing,
				// the index stays 0.
				NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Event, nCurrentStage, true);

				if (recvPacket.cardInfoList != null)
				{
					for (int i = 0; i < recvPacket.cardInfoList.Count; i++)
					{
						var cardInfo = recvPacket.cardInfoList[i];
						// Here card sequence 0 is not filtered, and only the card's total
						// experience is copied; no gained amount is computed.
						if (cardInfo == null) continue;
						NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardInfo.card_seq);
						if (cardInst != null)
						{
							cardInst.m_CardExp = (int)cardInfo.card_exp;
						}
					}

					NStageInstance.sm_Instance.ProcWaveLevelUp();
				}

				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
				}
				else
				{
					if (!IsLoadingScene())
					{
						if (NManagerBase.sm_BaseInstance != null)
						{
							NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
						}
					}
				}
			}
			else
			{
				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
				}
			}
		});

		yield return null;
	}

	/// <summary>
	/// Reports an infinity tower or dragon run. On a clear it sends only the living deck. The reply
	/// callback applies rewards and sets both the Infinity and Dragon depths from the reply's
	/// last-clear values. It then changes the game state and runs the wave level-up.
	/// </summary>
	IEnumerator ProcessInfinityGameResult(NGameResult gameResult, float waitTime = 0.0f)
	{
		var sender = new WebPacket.InfinityTowerClearGame();

		sender.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		sender.SendPacket.result.stageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
		sender.SendPacket.result.result = gameResult;
		if (NGameManager.sm_GameManager)
		{
			sender.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();
		}

		if (sender.SendPacket.result.result == NGameResult.CLEAR)
		{
			if (NDeckManager.sm_Instance != null)
			{
				sender.SendPacket.lives_deck = new List<ulong>();
				foreach (NPlayerStateInfo playerStateInfo in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (playerStateInfo.m_Player != null && playerStateInfo.m_Player.CardInst != null && playerStateInfo.m_Player.CardInst.Card_Seq > 0
						&& playerStateInfo.m_Player.CardInst.BaseInfo != null && playerStateInfo.m_Player.m_PlayerState == NPlayerState.Enable)
					{
						sender.SendPacket.lives_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
					}
				}
			}
		}

		sender.Send(delegate ()
		{
			if (gameResult == NGameResult.EXIT)
				return;

			var recv_packet = sender.RecvPacket;

			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

			if (gameResult == NGameResult.CLEAR)
			{
				if (NUserInstance.sm_Instance != null)
				{
					NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;
				}

				NStageInstance.sm_Instance.ResultGameData.baseInfo = recv_packet.game_result;

				if (sender.SendPacket.lives_deck != null)
				{
					NStageInstance.sm_Instance.Deck_Lives = Array.ConvertAll(sender.SendPacket.lives_deck.ToArray(), Convert.ToString);
				}

				if (recv_packet.game_result != null && recv_packet.game_result.reward_data_list != null)
				{
					NUserInstance.ApplyRewardDatas(recv_packet.game_result.reward_data_list.ToArray());
				}

				// Both depths come from the server's last-clear fields, not from the local stage
				// index, so one reply keeps both modes in step.
				NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Infinity, recv_packet.infinity_last_clear_stage, true);
				NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Dragon, recv_packet.dragon_last_clear_stage, true);

				if (NAchieveInven.sm_Instance != null)
				{
					uint useType = 0;
					// The achievement detail type starts as an infinity stage clear and becomes a
					// dragon stage clear when the stage's game mode is Dragon; useType takes the
					// stage's slot.
					NAchieveDetailType targetType = NAchieveDetailType.Infi_StageClear;

					if (NStageInstance.sm_Instance != null && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
					{
						useType = NUtil.IntToUint(NStageInstance.sm_Instance.TryGameData.TryStageData.m_Slot);
						if (NStageInstance.sm_Instance.TryGameData.TryStageData.m_GameMode == NGameMode.Dragon)
						{
							targetType = NAchieveDetailType.Dragon_StageClear;
						}
					}
				}

				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
				}
				else
				{
					if (!IsLoadingScene())
					{
						if (NManagerBase.sm_BaseInstance != null)
						{
							NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
						}
					}
				}

				// In this mode the wave level-up runs after the game state change has been
				// started, not before it.
				NStageInstance.sm_Instance.ProcWaveLevelUp();
			}
			else
			{
				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
				}
			}
		});

		yield return null;
	}

	/// <summary>
	/// Ends a quest stage. Unlike the other clear paths, it waits waitTime seconds before sending,
	/// and only when waitTime is above 0. The request carries success as a byte, 1 or 0, and the
	/// chosen reward index as an sbyte; the reply callback only changes the state on a non-clear
	/// result.
	/// </summary>
	IEnumerator ProcDitaQuestEnd(float waitTime, NGameResult gameResult, int selectReward)
	{
		if (waitTime > 0f)
		{
			yield return new WaitForSeconds(waitTime);
		}

		NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;
		var sender = new WebPacket.QuestStageClear();

		sender.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		sender.SendPacket.success = (gameResult == NGameResult.CLEAR) ? (byte)1 : (byte)0;
		// selectReward is narrowed to sbyte, so values outside -128 to 127 wrap.
		sender.SendPacket.sel_reward_index = (sbyte)selectReward;

		if (gameResult == NGameResult.CLEAR)
		{
			if (NDeckManager.sm_Instance != null)
			{
				sender.SendPacket.lives_deck = new List<ulong>();
				foreach (NPlayerStateInfo playerStateInfo in NDeckManager.sm_Instance.m_PlayerList)
				{
					if (playerStateInfo.m_Player != null && playerStateInfo.m_Player.CardInst != null && playerStateInfo.m_Player.CardInst.Card_Seq > 0
						&& playerStateInfo.m_Player.CardInst.BaseInfo != null && playerStateInfo.m_Player.m_PlayerState == NPlayerState.Enable)
					{
						sender.SendPacket.lives_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
					}
				}
			}
		}

		sender.Send(delegate ()
		{
			if (gameResult == NGameResult.EXIT)
				return;

			var recv_packet = sender.RecvPacket;
			var stage_data = NStageInstance.sm_Instance.TryGameData.TryStageData;

			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

			if (gameResult == NGameResult.CLEAR)
			{
			}
			else
			{
				if (NGameManager.sm_GameManager)
				{
					NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
				}
			}
		});

		yield return null;
	}

	/// <summary>
	/// Starts an adventure stage with the selected troop. The game key, drops and traps of this
	/// run are kept for the wave and clear requests.
	/// </summary>
	public IEnumerator Process_AdventureStart()
	{
		// stageData is captured before sending. The callback uses this same object for the epic
		// spawn charge, whatever TryStageData holds when the reply arrives.
		NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

		// 연속 플레이 시 0, 처음 1
		bool bRepeatPlay = NRepeatGameInven.sm_Instance != null && NRepeatGameInven.sm_Instance.IsRepeatGame(NGameMode.Adventure)
			&& NRepeatGameInven.sm_Instance.GetStopOptionCurrent(NRepeatGameInven.RepeatStopOption.StopOption.RepeatCount) > 0;

		var sender = new WebPacket.AdventureStart();
		sender.SendPacket.stage_index = NUtil.IntToUint(stageData.m_StageIndex);
		sender.SendPacket.select_troops_no = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;
		// Repeat play is a repeat game in adventure mode with a current repeat count above 0.
		sender.SendPacket.consecutivelyPlay = bRepeatPlay ? (byte)0 : (byte)1;

		// The first callback handles success; the second clears the dialog's WaitForServer flag
		// and calls FailedStartAdventureGame.
		sender.Send(delegate ()
		{
			var recv_packet = sender.RecvPacket;
			NTryGameData tryGameData = NStageInstance.sm_Instance.TryGameData;

			// The game key, check value, wave traps and reward card indexes are kept in
			// TryGameData. The wave clear and stage clear requests read m_GameKey back from there.
			tryGameData.m_GameKey = recv_packet.game_key;
			tryGameData.m_HackCheck = recv_packet.check;
			tryGameData.m_WaveTrapList = recv_packet.wave_trap_list;
			tryGameData.m_RewardCardIndexList = recv_packet.rewardCardIndexList;

			if (NUserInstance.sm_Instance != null)
			{
				// Crystal and gold are replaced with the server's totals rather than changed by an
				// amount, and the top menu is then redrawn to show them.
				NUserInstance.sm_Instance.Crystal = (uint)recv_packet.CrystalCount;
				NUserInstance.sm_Instance.Gold = recv_packet.total_gold;
			}

			if (NAdventureInven.sm_Instance != null && stageData != null)
			{
				NAdventureInven.sm_Instance.SetEpicSpawnCharge(stageData.m_Chapter, stageData.m_LevelOfDifficulty, recv_packet.epic_monster_charge);
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			// Drop flags are reset before the new drop and trap reward info is loaded, so flags
			// from an earlier run do not apply to this one.
			tryGameData.ClearDropFlag();
			NStageInstance.sm_Instance.UpdateDropRewardInfo(NStageInstance.NDropRewardType.Drop, recv_packet.drop_reward_info);
			NStageInstance.sm_Instance.UpdateDropRewardInfo(NStageInstance.NDropRewardType.Trap, recv_packet.trap_drop_reward_info);

			if (NStartAdventureGameDlg.sm_Instance != null)
			{
				// WaitForServer is cleared before OnProcess_AdventureStart, so the dialog is no
				// longer waiting when the stage begins.
				NStartAdventureGameDlg.sm_Instance.WaitForServer = false;
			}

			NStageInstance.sm_Instance.OnProcess_AdventureStart();
		},
		delegate ()
		{
			if (NStartAdventureGameDlg.sm_Instance != null)
			{
				NStartAdventureGameDlg.sm_Instance.WaitForServer = false;
			}

			NStageInstance.sm_Instance.FailedStartAdventureGame();
		});

		yield return null;
	}

	/// <summary>
	/// Starts a crystal (epic) dungeon stage. The reply carries the crystals left, the chapter's
	/// charge gauge and the time the dungeon stays open.
	/// </summary>
	public IEnumerator Process_CrystalDungeonStart()
	{
		// Only the success callback is passed to Send here, so a failed crystal dungeon start runs
		// no handler in this method.
		NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;

		var sender = new WebPacket.AdventureDungeonStart();
		sender.SendPacket.stage_index = NUtil.IntToUint(stageData.m_StageIndex);
		sender.SendPacket.select_troops_no = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;

		sender.Send(delegate ()
		{
			var recv_packet = sender.RecvPacket;
			NTryGameData tryGameData = NStageInstance.sm_Instance.TryGameData;

			tryGameData.m_GameKey = recv_packet.game_key;
			tryGameData.m_HackCheck = recv_packet.check;
			tryGameData.m_WaveTrapList = recv_packet.wave_trap_list;
			tryGameData.m_RewardCardIndexList = recv_packet.rewardCardIndexList;

			if (NUserInstance.sm_Instance != null)
			{
				NUserInstance.sm_Instance.Crystal = (uint)recv_packet.CrystalCount;
				// The reply's CrystalLastUpdate is stored as the stamina update time.
				NUserInstance.sm_Instance.BaseInfo.stamina_update_time = recv_packet.CrystalLastUpdate;
			}

			if (NCrystalInven.sm_Instance != null && stageData != null)
			{
				// The chapter's charge gauge and dungeon open time are replaced with the values
				// after entry, keyed by the stage's chapter.
				NCrystalInven.sm_Instance.SetCrystalChargePoint(stageData.m_Chapter, recv_packet.after_charge_point);
				NCrystalInven.sm_Instance.SetCrystalEnterTime(stageData.m_Chapter, recv_packet.dungeon_open_time);
			}

			if (NPanelTopMenu.sm_Instance)
			{
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();
			}

			tryGameData.ClearDropFlag();
			NStageInstance.sm_Instance.UpdateDropRewardInfo(NStageInstance.NDropRewardType.Drop, recv_packet.drop_reward_info);
			NStageInstance.sm_Instance.UpdateDropRewardInfo(NStageInstance.NDropRewardType.Trap, recv_packet.trap_drop_reward_info);

			NStageInstance.sm_Instance.OnProcess_CrystalDungeonStart();
		});

		yield return null;
	}

	/// <summary>
	/// Starts an event stage with the selected troop.
	/// </summary>
	public IEnumerator Process_EventStart()
	{
		var sender = new WebPacket.EventStageStart();
		sender.SendPacket.stage_index = NUtil.IntToUint(NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
		sender.SendPacket.select_troops_no = (int)NCardTroopInven.sm_Instance.SelectedTroopsNo;

		sender.Send(delegate ()
		{
			var recv_packet = sender.RecvPacket;
			NTryGameData tryGameData = NStageInstance.sm_Instance.TryGameData;

			// Event starts store no check value and set the reward card index list to null, so no
			// list from an earlier adventure run remains.
			tryGameData.m_GameKey = recv_packet.game_key;
			tryGameData.m_WaveTrapList = recv_packet.wave_trap_list;
			tryGameData.m_RewardCardIndexList = null;

			tryGameData.ClearDropFlag();
			NStageInstance.sm_Instance.UpdateDropRewardInfo(NStageInstance.NDropRewardType.Drop, recv_packet.drop_reward_info);
			NStageInstance.sm_Instance.UpdateDropRewardInfo(NStageInstance.NDropRewardType.Trap, recv_packet.trap_drop_reward_info);

			NStageInstance.sm_Instance.OnProcess_EventStart();
		});

		yield return null;
	}

	/// <summary>
	/// Reports a cleared wave of an adventure stage. The reply gives the deck cards' experience,
	/// which is applied before the next wave starts.
	/// </summary>
	public IEnumerator Process_AdventureWaveClear(int waveNum)
	{
		var sender = new WebPacket.AdventureWaveClear();

		sender.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		sender.SendPacket.stage_index = NUtil.IntToUint(NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex);
		// waveNum is narrowed to ushort for the request.
		sender.SendPacket.wave_num = (ushort)waveNum;

		if (NDeckManager.sm_Instance != null)
		{
			foreach (NPlayerStateInfo playerStateInfo in NDeckManager.sm_Instance.m_PlayerList)
			{
				// Slots without a player, card, positive sequence or base info are left out of
				// both lists. Every other slot goes to the living list when its state is Enable,
				// and to the dead list otherwise. The packet's lists are used as they come and
				// must already exist.
				if (playerStateInfo.m_Player == null || playerStateInfo.m_Player.CardInst == null || playerStateInfo.m_Player.CardInst.Card_Seq <= 0
					|| playerStateInfo.m_Player.CardInst.BaseInfo == null)
				{
					continue;
				}

				if (playerStateInfo.m_Player.m_PlayerState == NPlayerState.Enable)
				{
					sender.SendPacket.lives_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
				}
				else
				{
					sender.SendPacket.death_deck.Add(playerStateInfo.m_Player.CardInst.BaseInfo.card_seq);
				}
			}
		}

		sender.Send(delegate ()
		{
			var recv_packet = sender.RecvPacket;
			// A reply without a card list, or with no troop inventory, changes nothing, and the
			// wave level-up is skipped too.
			if (recv_packet.cardInfoList == null || NCardTroopInven.sm_Instance == null)
				return;

			for (int i = 0; i < recv_packet.cardInfoList.Count; i++)
			{
				var cardInfo = recv_packet.cardInfoList[i];
				if (cardInfo == null) continue;

				NCardInstance cardInst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(cardInfo.card_seq);
				if (cardInst != null)
				{
					// Each found card's experience is set to the server's total, not increased by
					// an amount.
					cardInst.m_CardExp = (int)cardInfo.card_exp;
				}
			}

			// 웨이브 레벨업 연출 후 다음 웨이브 기준 경험치를 갱신
			NStageInstance.sm_Instance.ProcWaveLevelUp();
			NStageInstance.sm_Instance.UpdateWaveDeckExp();
		});

		yield return null;
	}

	/// <summary>
	/// Fetches one chapter's state at one difficulty: stars per stage, star rewards taken, the
	/// epic gauge and the crystal dungeon charge and open time.
	/// </summary>
	public IEnumerator Process_AdventureCrystalInfo(int chapter, NLevelOfDifficulty difficulty)
	{
		// chapter and difficulty are captured by the callback, so the reply is stored under the
		// values that were requested.
		var sender = new WebPacket.AdventureCrystalInfo();
		sender.SendPacket.chapter_index = chapter;
		sender.SendPacket.difficulty = difficulty;

		sender.Send(delegate ()
		{
			var recv_packet = sender.RecvPacket;

			if (NUserInstance.sm_Instance != null)
			{
				// The clear stars for the whole chapter at this difficulty are replaced from
				// clear_star.
				NUserInstance.sm_Instance.SetStageClearStar(chapter, difficulty, recv_packet.clear_star);
			}

			if (NAdventureInven.sm_Instance != null)
			{
				// The five star reward states are stored one by one, with tiers numbered 1 to 5,
				// each from its own reply field.
				NAdventureInven.sm_Instance.SetStarRewardState(chapter, difficulty, 1, recv_packet.star_reward1);
				NAdventureInven.sm_Instance.SetStarRewardState(chapter, difficulty, 2, recv_packet.star_reward2);
				NAdventureInven.sm_Instance.SetStarRewardState(chapter, difficulty, 3, recv_packet.star_reward3);
				NAdventureInven.sm_Instance.SetStarRewardState(chapter, difficulty, 4, recv_packet.star_reward4);
				NAdventureInven.sm_Instance.SetStarRewardState(chapter, difficulty, 5, recv_packet.star_reward5);
				NAdventureInven.sm_Instance.SetEpicSpawnCharge(chapter, difficulty, recv_packet.epic_monster_charge);
			}

			if (NCrystalInven.sm_Instance != null)
			{
				NCrystalInven.sm_Instance.SetCrystalChargePoint(chapter, recv_packet.charge_point);
				// The crystal charge and last dungeon open time are stored by chapter only,
				// without difficulty.
				NCrystalInven.sm_Instance.SetCrystalEnterTime(chapter, recv_packet.last_dungeon_open_time);
			}

			if (NSceneAdventureRootGui.sm_Instance != null)
			{
				// The adventure world map is redrawn after all inventories have been updated, so
				// it shows the new stars and gauges.
				NSceneAdventureRootGui.sm_Instance.UpdateAdvWorldMap();
			}

			// The lobby of a user in the forced tutorial waits for this answer to set itself up.
			if (NRtLobbyManager.sm_RtInstance != null)
			{
				NRtLobbyManager.sm_RtInstance.InitLobby();
			}
		});

		yield return null;
	}
}
