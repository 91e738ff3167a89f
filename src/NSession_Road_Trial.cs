/*
 * Coroutines for the road-trial mode that fill a request packet, send it, and apply the server's
 * reply in the callback given to Send. The reply updates shared singletons such as
 * NRoadTrialInven, NUserInstance and NStageInstance, then refreshes whichever GUI instances exist.
 * Each coroutine yields once right after Send, and all work that uses the response is inside the
 * callback. The clear-game path also writes HP and MP percentages back onto the deck cards, so
 * later screens can read each card's remaining state.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using WebPacket;


public partial class NSession
{
	#region Process

	/// <summary>
	/// The stage sent is the next one after the last cleared stage: if stageClearIndex is 3,
	/// stageIndex is 4. waitTime is only used in the callback, as the delay before the game-clear
	/// state.
	/// </summary>
	public IEnumerator Process_RoadTrialClearGame(float waitTime, NGameResult gameResult)
	{
		var sender = new RoadTrialClearGame();
		sender.SendPacket.gameResult.result = gameResult;
		sender.SendPacket.gameResult.gameKey = NStageInstance.sm_Instance.TryGameData.m_GameKey;
		sender.SendPacket.gameResult.playTime = NGameManager.sm_GameManager.GetPlayTime();
		sender.SendPacket.gameResult.stageIndex = (ushort)(NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex + 1);

		// 내 캐릭터 체력 게이지
		System.Collections.Generic.List<NetCardStateInfo> cardStateList = new System.Collections.Generic.List<NetCardStateInfo>();
		// The own-side list stays empty when no NDeckManager exists, so the packet then carries no
		// card states for the player.
		if (NDeckManager.sm_Instance)
		{
			var deckCardList = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_RoadTrial, NTroopsNo.TroopsNo_1);
			var playerList = NDeckManager.sm_Instance.GetPlayerList(null);

			for (int i = 0; i < deckCardList.Count; i++)
			{
				var t_DeckCard = deckCardList[i];
				if (t_DeckCard == null) continue;

				NetCardStateInfo cardStateInfo = new NetCardStateInfo();
				cardStateInfo.cardSeq = t_DeckCard.Card_Seq;
				cardStateList.Add(cardStateInfo);

				// Only players with no m_OwnerPlayer count, and they are matched to the deck card
				// by Card_Seq. The first match is used.
				NPlayer t_DeckCardPlayer = playerList.Find(delegate (NPlayer s) { return s.m_OwnerPlayer == null && s.CardInst.Card_Seq == t_DeckCard.Card_Seq; });

				if (t_DeckCardPlayer != null)
				{
					if (gameResult != NGameResult.EXIT)
					{
						// Rates are percentages of the total maximum, rounded: 45 HP of 60 gives
						// 75. The same values are stored on the card's BaseInfo for local use.
						cardStateInfo.cardHpRate = (byte)Mathf.RoundToInt((float)t_DeckCardPlayer.m_Ability.Hp / (float)t_DeckCardPlayer.m_Ability.GetTotalLifeMax() * 100f);
						cardStateInfo.cardMpRate = (byte)Mathf.RoundToInt((float)t_DeckCardPlayer.m_Ability.Mana / (float)t_DeckCardPlayer.m_Ability.GetTotalManaMax() * 100f);
						t_DeckCard.BaseInfo.road_trial_hp_rate = cardStateInfo.cardHpRate;
						t_DeckCard.BaseInfo.road_trial_mp_rate = cardStateInfo.cardMpRate;
					}
				}
				else
				{
					// On EXIT nothing local is changed in either branch, and the packet entries
					// keep their initial rates.
					if (gameResult != NGameResult.EXIT)
					{
						t_DeckCard.BaseInfo.road_trial_hp_rate = (byte)0;
						t_DeckCard.BaseInfo.road_trial_mp_rate = (byte)0;
					}
				}
			}
		}

		sender.SendPacket.cardStateList = cardStateList;

		// 상대 캐릭터 체력 게이지
		System.Collections.Generic.List<NetCardStateInfo> matchCardStateList = new System.Collections.Generic.List<NetCardStateInfo>();
		// The opponent's deck is read from the match info under the Pvp troop type, and its
		// players come from NEnemyManager. The same rate rules as the own side apply.
		var matchRoadTrialDeck = NRoadTrialInven.sm_Instance.RoadTrialMatchInfo.m_TroopDic.GetDeckCardList(TroopType.Troop_Pvp, NTroopsNo.TroopsNo_1);
		var matchDeckPlayer = NEnemyManager.sm_Instance.GetPlayerList(null);
		for (int i = 0; i < matchRoadTrialDeck.Count; i++)
		{
			var t_DeckCard = matchRoadTrialDeck[i];
			if (t_DeckCard == null) continue;

			NetCardStateInfo cardStateInfo = new NetCardStateInfo();
			cardStateInfo.cardSeq = t_DeckCard.Card_Seq;
			matchCardStateList.Add(cardStateInfo);

			NPlayer t_DeckCardPlayer = matchDeckPlayer.Find(delegate (NPlayer s) { return s.m_OwnerPlayer == null && s.CardInst.Card_Seq == t_DeckCard.Card_Seq; });

			if (t_DeckCardPlayer != null)
			{
				if (gameResult != NGameResult.EXIT)
				{
					cardStateInfo.cardHpRate = (byte)Mathf.RoundToInt((float)t_DeckCardPlayer.m_Ability.Hp / (float)t_DeckCardPlayer.m_Ability.GetTotalLifeMax() * 100f);
					cardStateInfo.cardMpRate = (byte)Mathf.RoundToInt((float)t_DeckCardPlayer.m_Ability.Mana / (float)t_DeckCardPlayer.m_Ability.GetTotalManaMax() * 100f);
					t_DeckCard.BaseInfo.road_trial_hp_rate = cardStateInfo.cardHpRate;
					t_DeckCard.BaseInfo.road_trial_mp_rate = cardStateInfo.cardMpRate;
				}
			}
			else
			{
				if (gameResult != NGameResult.EXIT)
				{
					t_DeckCard.BaseInfo.road_trial_hp_rate = (byte)0;
					t_DeckCard.BaseInfo.road_trial_mp_rate = (byte)0;
				}
			}
		}

		sender.SendPacket.matchCardStateList = matchCardStateList;

		sender.Send(delegate ()
		{
			RoadTrialClearGame.Response recvData = sender.RecvPacket;
			// An exit sends the states but skips every local result, inventory and scene update
			// below.
			if (gameResult == NGameResult.EXIT)
			{
				return;
			}

			// The result data is cleared before Success and the pre-reward user exp are recorded.
			// ProcWaveLevelUp runs after that, so it sees the exp value taken before the update.
			NStageInstance.sm_Instance.ResultGameData.Clear();
			NStageInstance.sm_Instance.ResultGameData.Success = (gameResult == NGameResult.CLEAR);
			if (NUserInstance.sm_Instance != null) NStageInstance.sm_Instance.ResultGameData.m_LastUserExp = NUserInstance.sm_Instance.UserExp;
			NStageInstance.sm_Instance.ProcWaveLevelUp();

			if (NRoadTrialInven.sm_Instance != null)
				NRoadTrialInven.sm_Instance.RoadTrialInfo = recvData.roadTrialInfo;

			// When a game manager is present, it moves to the game-clear state after waitTime.
			// Without one, the code goes back to the lobby, unless a scene is already loading.
			if (NGameManager.sm_GameManager)
			{
				NGameManager.sm_GameManager.StartCoroutine(NGameManager.sm_GameManager.SetGameStateCo(NGameState.NGameState_GameClear, waitTime));
			}
			else
			{
				if (IsLoadingScene() == false)
				{
					if (NManagerBase.sm_BaseInstance != null) NManagerBase.sm_BaseInstance.ChangeSceneNotify(NSceneStage.SceneStage_Lobby);
				}
			}

			if (gameResult == NGameResult.CLEAR)
			{
				// The round shown comes from the server's updated info, not from the stageIndex
				// that was sent.
				var roadTrialClearRound = recvData.roadTrialInfo.stageClearIndex;
				NNotice.OpenNotice(string.Format(NUtil.Localize("Fomat_RoadTrial_RoundClear"), roadTrialClearRound));
			}
		});

		yield return null;
	}

	public IEnumerator Process_RoadTrialSkip(int skipStageIndex)
	{
		var sender = new RoadTrialSkip();
		// The index is sent as a ushort. The returned ruby total replaces the local one, and
		// road-trial info is replaced only when the response includes it.
		sender.SendPacket.skipStageIndex = (ushort)skipStageIndex;
		sender.Send(delegate ()
		{
			RoadTrialSkip.Response recvData = sender.RecvPacket;
			if (NUserInstance.sm_Instance)
				NUserInstance.sm_Instance.Ruby = recvData.userRuby;

			if (NPanelTopMenu.sm_Instance)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			if (NRoadTrialInven.sm_Instance != null && recvData.roadTrialInfo != null)
				NRoadTrialInven.sm_Instance.RoadTrialInfo = recvData.roadTrialInfo;

			if (NSceneRoadTrialRootGui.sm_Instance)
				NSceneRoadTrialRootGui.sm_Instance.UpdateSceneRootGui(true);
		});

		yield return null;
	}

	public IEnumerator Process_RoadTrialReward()
	{
		var sender = new RoadTrialReward();
		sender.Send(delegate ()
		{
			RoadTrialReward.Response recvData = sender.RecvPacket;
			// The info is replaced only when local info already exists. The notice is shown even
			// when the inventory is missing.
			if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null)
				NRoadTrialInven.sm_Instance.RoadTrialInfo = recvData.roadTrialInfo;

			if (NSceneRoadTrialRootGui.sm_Instance)
				NSceneRoadTrialRootGui.sm_Instance.UpdateSceneRootGui(true);

			NNotice.OpenNotice(NUtil.Localize("Message_RoadTrial_RewardToPost"));
		});

		yield return null;
	}

	public IEnumerator Process_RoadTrialInit()
	{
		var sender = new RoadTrialInit();
		sender.Send(delegate ()
		{
			RoadTrialInit.Response recvData = sender.RecvPacket;
			NUserInstance.sm_Instance.Ruby = recvData.userRuby;

			if (NPanelTopMenu.sm_Instance)
				NPanelTopMenu.sm_Instance.UpdatePanelTopMenu();

			// Reset state fields are zeroed locally instead of replacing the whole object. Only
			// the enter date and init count are taken from the response.
			if (NRoadTrialInven.sm_Instance != null && NRoadTrialInven.sm_Instance.RoadTrialInfo != null)
			{
				NRoadTrialInven.sm_Instance.RoadTrialInfo.isReward = false;
				NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialState = 0;
				NRoadTrialInven.sm_Instance.RoadTrialInfo.stageClearIndex = 0;
				NRoadTrialInven.sm_Instance.RoadTrialInfo.roadTrialEnterDate = recvData.roadTrialInfo.roadTrialEnterDate;
				NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount = recvData.roadTrialInfo.initCount;
			}

			if (NSceneRoadTrialRootGui.sm_Instance)
				NSceneRoadTrialRootGui.sm_Instance.UpdateSceneRootGui(true);

			// 카드 상태 초기화. 길드 배치중인 카드는 ID를 모르니.,
			if (NCardTroopInven.sm_Instance != null)
			{
				// The parameterless deck list is used, and every non-null card's enter day is
				// reset to 0.
				var cards = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList();
				for (int i = 0; i < cards.Count; ++i)
				{
					if (cards[i] != null && cards[i].BaseInfo != null)
					{
						cards[i].BaseInfo.road_trial_enter_day = (ObscuredUShort)0;
					}
				}
			}

			NNotice.OpenNotice(NUtil.Localize("Message_RoadTrial_Init"));
			// The RoadTrialInit flag is set last, after the info, GUI and card resets are done.
			NRoadTrialInven.sm_Instance.RoadTrialInit = true;
		});

		yield return null;
	}

	public IEnumerator Process_RuneChange()
	{
		// The request is sent with no fields set, and the callback reads nothing from the
		// response. The same holds for RuneEquip and RuneRoulett below.
		var sender = new RuneChange();
		sender.Send(delegate ()
		{
		});

		yield return null;
	}

	public IEnumerator Process_RuneEquip()
	{
		var sender = new RuneEquip();
		sender.Send(delegate ()
		{
		});

		yield return null;
	}

	public IEnumerator Process_RuneRoulett()
	{
		var sender = new RuneRoulett();
		sender.Send(delegate ()
		{
		});
		yield return null;
	}
	#endregion
}
