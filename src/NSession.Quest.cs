/*
 * Coroutines for quest requests: loading a quest page, starting a quest stage, reporting its
 * outcome and recording dialogue choices. A stage start stores the server's game key in
 * NStageInstance.TryGameData. Both the clear report and the talk selection send that key back, so
 * Process_QuestStageStart must have completed before either of them. Results are written to
 * NStageInstance.ResultGameData, the user's wealth and the quest inventory, all inside the
 * response lambdas passed to Send.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public partial class NSession
{
	public IEnumerator Process_QuestPage(int questPage)
	{
		WebPacket.QuestPage express = new WebPacket.QuestPage();

		express.SendPacket.quest_page = questPage;

		express.Send(new Action( () =>
		{
			WebPacket.QuestPage.Response proto = express.RecvPacket;

			// InitQuest and UpdateQuestState run only after SetQuestPage has stored this page's
			// quest_info_list.
			if(NQuestInven.sm_Instance)
				NQuestInven.sm_Instance.SetQuestPage(questPage, proto.quest_info_list);

			if(NQuestManager.sm_Instance)
			{
				NQuestManager.sm_Instance.InitQuest(questPage);
				NQuestManager.sm_Instance.UpdateQuestState();			
			}
		}));

		yield return null;
	}

	public IEnumerator Process_QuestStageStart()
	{
		WebPacket.QuestStageStart express = new WebPacket.QuestStageStart();

		express.SendPacket.select_troops_no = NCardTroopInven.sm_Instance.SelectedTroopsNo;

		express.Send(new Action( () =>
		{
			WebPacket.QuestStageStart.Response proto = express.RecvPacket;

			// The response's crystal count replaces the local value. When
			// CheckWealthBalance(Crystal, 9) passes, stamina_update_time restarts at the local
			// clock shifted by m_ServerOffsetTime.
			NUserInstance.sm_Instance.Crystal = (uint)proto.CrystalCount;
			if(NUserInstance.CheckWealthBalance(WealthType.Crystal, 9))
				NUserInstance.sm_Instance.BaseInfo.stamina_update_time = DateTime.Now + sm_Session.m_ServerOffsetTime;

			NQuestInstance questInstance = null;

			if(questInstance == null)
				questInstance = new NQuestInstance(new NetQuestInfo{selecte_reward_index= -1});

			// Set GameKey - Stage
			NStageInstance.sm_Instance.TryGameData.m_GameKey = proto.game_key;

			NStageInstance.sm_Instance.OnProcess_QuestStageStart();
			
		}));

		yield return null;
	}

	public IEnumerator Process_QuestStageClear(float waitTime, NGameResult gameResult, int selectReward)
	{
		// A positive waitTime delays the whole report, including the Success flag set below; zero
		// or a negative value sends at once.
		if(waitTime > 0.0f)
            yield return new WaitForSeconds(waitTime);

		NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);

		WebPacket.QuestStageClear express = new WebPacket.QuestStageClear();

		express.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;

		// selectReward is narrowed to sbyte, so values outside -128..127 wrap; for example, 200
		// becomes -56.
		express.SendPacket.success = (gameResult == NGameResult.CLEAR) ? (byte)1 : (byte)0;
		express.SendPacket.sel_reward_index = (sbyte)selectReward;

        // Surviving cards are listed only on a clear. Each player in the Enable state whose card
        // has a positive Card_Seq and base info contributes its card_seq.
        if (gameResult == NGameResult.CLEAR && NDeckManager.sm_Instance != null )
        {
            express.SendPacket.lives_deck = new System.Collections.Generic.List<ulong>();

            foreach (NPlayerStateInfo info in NDeckManager.sm_Instance.m_PlayerList)
            {
                if (info.m_Player != null && info.m_Player.CardInst != null && info.m_Player.CardInst.Card_Seq > 0 &&
                    info.m_Player.CardInst.BaseInfo != null && info.m_Player.m_PlayerState == NPlayerState.Enable)
                {
                    express.SendPacket.lives_deck.Add(info.m_Player.CardInst.BaseInfo.card_seq);
                }
            }
        }

        express.Send(new Action( () =>
		{
			// On EXIT the response is ignored, so ResultGameData keeps only the Success flag that
			// was set before sending.
			if(gameResult == NGameResult.EXIT)
			{
				return;
			}

			WebPacket.QuestStageClear.Response proto = express.RecvPacket;

			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);

			if(gameResult == NGameResult.CLEAR)
			{
				// The experience is captured before ApplyRewardDatas runs further down, so it
				// holds the value from before this result's rewards were applied.
				if(NUserInstance.sm_Instance != null)
					NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;

				NStageInstance.sm_Instance.ResultGameData.baseInfo = proto.game_result;

				// Deck_Lives holds the surviving card sequences as strings; for example, 1024
				// becomes "1024".
				NStageInstance.sm_Instance.Deck_Lives = express.SendPacket.lives_deck.ConvertAll<string>(Convert.ToString).ToArray();

                NUserInstance.ApplyRewardDatas(proto.game_result.reward_data_list.ToArray());

				int chapterIndex = 0;
				int questIndex = 0;

				NQuestInstance questInst = (NQuestInven.sm_Instance != null) ? NQuestInven.sm_Instance.FindQuestInst(chapterIndex, questIndex) : null;
				if (questInst != null)
				{
					questInst.QuestDone = (gameResult == NGameResult.CLEAR);
					// A negative sel_reward_index leaves the stored selecte_reward_index
					// unchanged.
					if(express.SendPacket.sel_reward_index >= 0)
						questInst.BaseInfo.selecte_reward_index = (sbyte)express.SendPacket.sel_reward_index;
				}
				NStageInstance.sm_Instance.ProcWaveLevelUp();
                
			}
			else
			{
				// Any result other than CLEAR or EXIT switches the game state to GameFail.
				if (NGameManager.sm_GameManager)
					NGameManager.sm_GameManager.SetGameState(NGameState.NGameState_GameFail);
			}

		}));
		
		yield return null;
	}

	public IEnumerator Process_QuestTalkSelect( int questIndex, int cutSceneId, int talkStep, int talkSlot )
	{
		WebPacket.QuestTalkSelect express = new WebPacket.QuestTalkSelect();

		// Requirement
		express.SendPacket.game_key = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		express.SendPacket.quest_index = questIndex;
		express.SendPacket.quest_talk_cut = cutSceneId;
		express.SendPacket.quest_talk_step = talkStep;
		express.SendPacket.quest_talk_slot = talkSlot;

		express.Send(new Action( () =>
		{
			// This uses the single-index FindQuestInst. If no quest has questIndex, the choice is
			// sent to the server but not recorded locally.
			var instance = NQuestInven.sm_Instance.FindQuestInst(questIndex);

			if(instance != null)
				instance.AddQuestSelectElement(cutSceneId, talkStep, talkSlot);

		}));

		yield return null;
	}
}
