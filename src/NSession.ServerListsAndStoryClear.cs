using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class NSession : MonoBehaviour
{
#if UNUSED_REPEAT
    public delegate void EventDelegate(bool value);
    public delegate void OnChangeSceneStage();
#endif

    public enum Publisher
    {
        Torvotia = 0,
        RALLETIX = 1,
        CRI = 2,
    }

    public enum ServerList
    {
        UDW_RECV = 0,
        QA1 = 1,
        QA2 = 2,
        IOS = 3,
        Dev = 4,
        Dev2 = 5,
        Dev3 = 6,
        Local = 7,
    }

    public enum UDWServerList
    {
        TEST = 0,
        LIVE = 1,
    }

	/// <summary>
	/// Reports a story stage result to the server and, once it answers, applies stars, rewards,
	/// progress and notices. On EXIT the packet is still sent but the reply is ignored.
	/// </summary>
	public IEnumerator Process_StoryClear(float waitTime, NGameResult gameResult)
	{
		if (NMessageBoxYesNo.sm_Instance != null)
			NMessageBoxYesNo.sm_Instance.CloseMessageBox();

		// Success is set before sending so the result screen has it even if the reply is late; it
		// is set again after ResultGameData.Clear() in the callback.
		if (NStageInstance.sm_Instance)
			NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

		WebPacket.AdventureStoryClear sender = new WebPacket.AdventureStoryClear();
		if (NStageInstance.sm_Instance)
		{
			sender.SendPacket.result.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
			sender.SendPacket.result.stageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;
		}
		sender.SendPacket.result.result = gameResult;

		if (NGameManager.sm_GameManager != null)
			sender.SendPacket.result.playTime = NGameManager.sm_GameManager.GetPlayTime();

		if (NGameManager.sm_GameManager != null)
		{
			sender.SendPacket.monster_kill = NGameManager.sm_GameManager.GetKillCount();
			// Kill count filtered by type 7 is sent as the boss kill count.
			sender.SendPacket.boss_monster_kill = NGameManager.sm_GameManager.GetKillCount((ushort)7);
		}

		if (gameResult == NGameResult.CLEAR)
		{
			// Star defaults to 1 when no stage instance exists; difficulty defaults to Easy when
			// no stage data is loaded.
			byte star = 1;
			NLevelOfDifficulty difficulty = NLevelOfDifficulty.Easy;
			if (NStageInstance.sm_Instance != null)
			{
				if (NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
					difficulty = NStageInstance.sm_Instance.TryGameData.TryStageData.m_LevelOfDifficulty;

				star = NStageInstance.sm_Instance.CalculationGameClear(NGameMode.Story, difficulty);
			}
			sender.SendPacket.star = star;
		}

		if (gameResult == NGameResult.CLEAR && NDeckManager.sm_Instance != null)
		{
			// Only cards whose player state is 0 and that have a positive sequence go into
			// lives_deck; it stays null on a fail or without a deck manager.
			sender.SendPacket.lives_deck = new List<ulong>();
			foreach (NPlayerStateInfo info in NDeckManager.sm_Instance.m_PlayerList)
			{
				if (info.m_Player != null && info.m_Player.CardInst != null && info.m_Player.CardInst.Card_Seq > 0 && info.m_Player.CardInst.BaseInfo != null && info.m_Player.m_PlayerState == 0)
					sender.SendPacket.lives_deck.Add((ulong)info.m_Player.CardInst.BaseInfo.card_seq);
			}
		}

		sender.Send(() =>
		{
			if (gameResult == NGameResult.EXIT)
				return;

			WebPacket.AdventureStoryClear.Response recv = sender.RecvPacket;
			// The callback reads NStageInstance.sm_Instance without a null check, unlike the
			// sending code above.
			NStageData stageData = NStageInstance.sm_Instance.TryGameData.TryStageData;
			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = gameResult == NGameResult.CLEAR;

			if (gameResult == NGameResult.CLEAR)
			{
				if (NUserInstance.sm_Instance != null)
				{
					NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;
					if (stageData != null)
						NUserInstance.sm_Instance.SetStageClearStar((int)stageData.m_StageIndex, sender.SendPacket.star);
				}

				NStageInstance.sm_Instance.ResultGameData.baseInfo = recv.game_result;
				// lives_deck is only filled on CLEAR with a deck manager, so it is set here when
				// present.
				if (sender.SendPacket.lives_deck != null)
					NStageInstance.sm_Instance.Deck_Lives = sender.SendPacket.lives_deck.ConvertAll<string>(Convert.ToString).ToArray();

				if (recv.game_result != null && recv.game_result.reward_data_list != null && recv.game_result.reward_data_list.Count > 0)
				{
					NetRewardData[] rewards = recv.game_result.reward_data_list.ToArray();
					NUserInstance.ApplyRewardDatas(rewards);
					NChatManager.Broadcast_Chat(NBroadcastChatWay.Adventrue, rewards);
				}

				// Depth is the highest story stage reached before this clear. Example: depth 12
				// and stage 13 gives a first clear; replaying stage 10 does not.
				int depth = NUserInstance.sm_Instance.GetStageDepth(NStageDepth.Story);
				int stageIndex = 0;
				if (NStageInstance.sm_Instance && NStageInstance.sm_Instance.TryGameData != null && NStageInstance.sm_Instance.TryGameData.TryStageData != null)
					stageIndex = (int)NStageInstance.sm_Instance.TryGameData.TryStageData.m_StageIndex;

				bool isFirstClear = depth < stageIndex;
				NStageInstance.sm_Instance.ResultGameData.m_IsFistClear = isFirstClear;
				if (isFirstClear)
				{
					NUserInstance.sm_Instance.SetStageDepth(NStageDepth.Story, stageIndex, true);
					NStageData curStage = NDataManager.sm_Instance.FindStageData(stageIndex);
					NStageData nextStage = NDataManager.sm_Instance.FindStageData(stageIndex + 1);
					if (curStage != null && nextStage != null)
					{
						// The last-story pointer moves only when the next stage starts a new
						// chapter or difficulty, so clearing a stage mid-chapter keeps it where it
						// was.
						if (curStage.m_Chapter < nextStage.m_Chapter || curStage.m_LevelOfDifficulty < nextStage.m_LevelOfDifficulty)
						{
							NUserInstance.sm_Instance.LastStoryWorld = (int)nextStage.m_World;
							NUserInstance.sm_Instance.LastStoryLevelOfDifficulty = (int)nextStage.m_LevelOfDifficulty;
							NUserInstance.sm_Instance.LastStoryChapter = (int)nextStage.m_Chapter;
							NUserInstance.sm_Instance.LastStoryStage = (int)nextStage.m_StageIndex;
						}
					}
				}

				// With a game manager the clear screen is shown after waitTime; without one the
				// session returns to the lobby unless a scene is already loading.
				if (NGameManager.sm_GameManager)
					NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
				else if (!IsLoadingScene() && NManagerBase.sm_BaseInstance != null)
					NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);

				// The world-clear notice is raised only on the first clear that completes the
				// world at this difficulty, so replays never repeat it.
				if (isFirstClear && NUserInstance.sm_Instance.IsClearAdventure(stageData.m_World, stageData.m_LevelOfDifficulty))
				{
					NWorldData worldData = null;
					if (NDataManager.sm_Instance)
						worldData = NDataManager.sm_Instance.FindWorldDataMap((int)stageData.m_World);

					if (worldData != null && NNotifyInven.sm_Instance != null)
					{
						if (stageData.m_LevelOfDifficulty == NLevelOfDifficulty.Easy)
							NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.ClearAdv_Easy, worldData.GetWorldName());
						else if (stageData.m_LevelOfDifficulty == NLevelOfDifficulty.Normal)
							NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.ClearAdv_Normal, worldData.GetWorldName());
						else if (stageData.m_LevelOfDifficulty == NLevelOfDifficulty.Epic)
							NNotifyInven.sm_Instance.AddNotify(NNotifyInven.NNotifyType.ClearAdv_Epic, worldData.GetWorldName());
					}
				}
			}
			else if (NGameManager.sm_GameManager)
			{
				NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
			}
		}, null);

		// A single frame yield; the result is handled in the Send callback, not here.
		yield return null;
	}
}
