/*
 * Queues hero emotion reactions and plays them one at a time. The FeelEmotion overloads fan out to
 * CheckFeelEmotion. That method filters by the card group's emotion data, the required level, an
 * HP ratio for Fear, and a per-player cooldown list, then rolls the chance. A successful roll
 * queues an entry through PushEmotion, and a failed one records a cooldown. Each frame Update
 * calls ProcEmotion, which waits out the previous voice clip's length and then hands the head of
 * the queue to DoEmotion to play the voice, spawn an icon and apply a buff. SetFeelEmotion and
 * FlushEmotion drain the whole queue within a single call.
 */
using System;
using System.Collections.Generic;
using GameLoad;
using UnityEngine;

/// <summary>
/// Class : NCardEmotionManager
/// FileName : NCardEmotionManager.cs
/// description : 영웅 감정표현 매니져 클래스
/// </summary>
public class NCardEmotionManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; other code reaches the manager through this field,
	/// and a second instance's Awake would overwrite it.
	/// </summary>
	public static NCardEmotionManager sm_Instance = null;

	// 필요한 리소스 등록
	public GameObject		m_EmotionIconPrefab;

	public class NCardEmotion
	{
		public NPlayer					m_Player;
		public NCardEmotionData.NCardEmotion	m_CardEmotion;
		public bool						m_WithVoice;
	}
	/// <summary>
	/// First-in, first-out queue: PushEmotion appends and ProcEmotion removes index 0, so entries
	/// play in arrival order.
	/// </summary>
	protected List<NCardEmotion>	m_CardEmotionList;
	/// <summary>
	/// Seconds of voice left for the entry last started; while above zero, ProcEmotion holds the
	/// queue.
	/// </summary>
	protected float					m_ProcTime = 0f;
	/// <summary>
	/// Entry last passed to DoEmotion, kept until ProcEmotion finds the timer already at zero;
	/// IsPlayingVoice compares new entries against it.
	/// </summary>
	protected NCardEmotion			m_CurCardEmotion;
	
	public class NCardEmotionCooling
	{
		public NPlayer		m_Player;
		public NEmotion		m_Emotion;
		public float		m_ProcTime;
	}
	/// <summary>
	/// Each entry blocks CheckFeelEmotion for one player and emotion until ProcEmotionCooling ages
	/// it past 5 seconds.
	/// </summary>
	protected List<NCardEmotionCooling> m_CardEmotionCoolingList;

	// 파이널보스 체력 체크용 기준 퍼센테이지
	[Range(0f, 1f)]
	public float m_FearRatio = 0.1f;	// 10%
	[Range(0f, 1f)]
	public float m_ConfidenceRatio = 0.2f;	// 20%

	/// <summary>
	/// Use this for initialization
	/// </summary>
	protected void Awake()
	{
		sm_Instance = this;
		
		m_CardEmotionList = new List<NCardEmotion>();

		// CheckFeelEmotion reads this list's Count without a null check, so it relies on Awake
		// having run first.
		m_CardEmotionCoolingList = new List<NCardEmotionCooling>();
	}
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start () 
	{
		
	}
	
	/// <summary>
	/// default destructor
	/// </summary>
	protected void OnDestroy()
	{
		sm_Instance = null;
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update()
	{
		// True only on a frame where an entry was taken from the queue, which is when the hero
		// manager is signalled.
		bool effect = ProcEmotion();

		ProcEmotionCooling();

		if (effect && NHeroManager.sm_Instance)
		{
			NHeroManager.sm_Instance.SetEmotionSignal();
		}
	}

	/// <summary>
	/// 가슴속 이야기 동작 (대기중인 메시지가 있으면, 이미 실행중인 메시지가 끝난 다음에 나오도록 함)
	/// </summary>
	private bool ProcEmotion()
	{
		if (m_ProcTime > 0f)
		{
			// Unscaled time keeps the voice gate running while Time.timeScale is 0 or slowed,
			// unlike the cooldowns below.
			m_ProcTime -= NUtil.UnscaledDeltaTime();

			if (m_ProcTime <= 0f)
			{
				// Clamps the overshoot and falls through, so the next queued entry can start in
				// the same frame the previous voice ends.
				m_ProcTime = 0f;
			}
			else
			{
				return false;
			}
		}
		else
		{
			// Reached only when the timer was already zero on entry; on the frame it just expired,
			// the old entry stays visible to IsPlayingVoice during DoEmotion.
			m_CurCardEmotion = null;
		}

		// 아이콘, 음성
		if (m_CardEmotionList != null && m_CardEmotionList.Count > 0)
		{
			// DoEmotion sets m_ProcTime to the clip length when a voice plays, or to 0 otherwise,
			// and that value decides when the next entry may start.
			DoEmotion(m_CardEmotionList[0]);
			
			m_CardEmotionList.RemoveAt(0);

			return true;
		}

		return false;
	}
	
	private void ProcEmotionCooling()
	{
		if (m_CardEmotionCoolingList != null)
		{
			for (int i = 0; i < m_CardEmotionCoolingList.Count; i++)
			{
				// Scaled time, so cooldowns stop counting while the game is paused through
				// timeScale.
				m_CardEmotionCoolingList[i].m_ProcTime += Time.deltaTime;
			}
			for (int i = 0; i < m_CardEmotionCoolingList.Count; i++)
			{
				if (m_CardEmotionCoolingList[i].m_Player == null ||
					m_CardEmotionCoolingList[i].m_ProcTime >= 5f)
				{
					// Removes only the first expired or orphaned entry and returns, so several
					// expired entries drain one per frame; returning also avoids skipping the
					// element shifted into index i.
					m_CardEmotionCoolingList.RemoveAt(i);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// 상대방이 특정 감정표현을 하는지 체크함
	/// </summary>
	public void FeelEmotion(NPlayer player, NEmotion emotion, bool force, NPlayer[] tarPlayer, bool withVoice = true)
	{
		if (tarPlayer != null && tarPlayer.Length > 0)
		{
			for (int i = 0; i < tarPlayer.Length; i++)
			{
				// Each target other than player itself triggers its own CheckFeelEmotion call for
				// player, so each one gets a separate roll.
				if (player != tarPlayer[i])
				{
					CheckFeelEmotion(player, emotion, force, tarPlayer[i], withVoice);
				}
			}
		}
		else
		{
			CheckFeelEmotion(player, emotion, force, null, withVoice);
		}
	}

	/// <summary>
	/// Reverse fan-out: every listed player except tarPlayer is checked once.
	/// </summary>
	public void FeelEmotion(NPlayer[] playerList, NEmotion emotion, bool force, NPlayer tarPlayer = null, bool withVoice = true)
	{
		if (playerList != null)
		{
			for (int i = 0; i < playerList.Length; i++)
			{
				if (playerList[i] != tarPlayer)
				{
					CheckFeelEmotion(playerList[i], emotion, force, tarPlayer, withVoice);
				}
			}
		}
	}

	public void CheckFeelEmotion(NPlayer player, NEmotion emotion, bool force, NPlayer tarPlayer = null, bool withVoice = true)
	{
		if (player == null || player.CardInst == null)
		{
			return;
		}

		// A roll in [0,1]; force sets it to 0, which passes any chance above 0, so force
		// guarantees the emotion unless its chance is 0.
		float chkVal = UnityEngine.Random.Range(0f,1f);
		if (force)
		{
			chkVal = 0f;
		}

		// Only Fear has an extra gate; other emotions go straight to the data lookup.
		if (emotion != NEmotion.Fear)
 		{
		}
		else
		{
			if (player != null && player.m_Ability != null)
			{
				float maxLife = player.m_Ability.GetTotalLifeMax(null);
				// Fear passes only at or below the ratio; e.g. 150/1000 = 0.15 > 0.1 returns,
				// while 80/1000 = 0.08 continues.
				if ((player.m_Ability.Hp / maxLife) > m_FearRatio)
				{
					return;
				}
			}
		}

		NCardData cardData = player.CardInst.CardData;
		if (cardData == null)
		{
			return;
		}

		NCardEmotionData cardEmotionData = null;
		if (NDataManager.sm_Instance != null)
		{
			cardEmotionData = NDataManager.sm_Instance.FindCardEmotionData(cardData.m_CardGroup);
		}
		if (cardEmotionData == null)
		{
			return;
		}

		NCardEmotionData.NCardEmotion cardEmotion = cardEmotionData.GetEmotion(emotion);
		// A total level below the emotion's required level drops the check; a null cardEmotion
		// passes here but does nothing at the end.
		if (cardEmotion != null && cardEmotion.m_Level > player.GetTotalLevel())
		{
			return;
		}
		
		// An existing cooldown for the same player and emotion stops the check before any roll.
		if (cardEmotion != null && m_CardEmotionCoolingList.Count > 0)
		{
			for (int i = 0; i < m_CardEmotionCoolingList.Count; i++)
			{
				if (m_CardEmotionCoolingList[i].m_Player == player &&
				   	m_CardEmotionCoolingList[i].m_Emotion == cardEmotion.m_Emotion)
			   	{
					return;
				}
			}
		}

		if (cardEmotion != null)
		{
			// E.g. with a chance of 0.3, a roll of 0.25 queues the entry and a roll of 0.4 records
			// a cooldown; a chance of 0 always records a cooldown, even with force.
			if (cardEmotion.m_Chance > 0f && chkVal <= cardEmotion.m_Chance)
			{
				PushEmotion(player, cardEmotion, withVoice);
			}
			else
			{
				// Only failed rolls start the 5-second block, so a successful emotion can fire
				// again immediately.
				NCardEmotionCooling coolInfo = new NCardEmotionCooling();
				coolInfo.m_Player = player;
				coolInfo.m_Emotion = cardEmotion.m_Emotion;
				coolInfo.m_ProcTime = 0f;
				m_CardEmotionCoolingList.Add(coolInfo);
			}
		}
	}

	/// <summary>
	/// 영웅 감정표현 추가
	/// </summary>
	/// <returns></returns>
	private void PushEmotion(NPlayer player, NCardEmotionData.NCardEmotion cardEmotion, bool withVoice)
	{
		if (player == null || cardEmotion == null)
		{
			return;
		}

		NCardEmotion emotion = new NCardEmotion();
		emotion.m_Player = player;
		emotion.m_CardEmotion = cardEmotion;
		emotion.m_WithVoice = withVoice;

		m_CardEmotionList.Add(emotion);
	}

	/// <summary>
	/// 표현데이타를 받아서 실제 화면에 보이게 하는 동작
	/// </summary>
	/// <returns></returns>
	private void DoEmotion(NCardEmotionManager.NCardEmotion cardEmotion)
	{
		if (cardEmotion == null || cardEmotion.m_Player == null ||
			cardEmotion.m_Player.CardInst == null || cardEmotion.m_CardEmotion == null)
		{
			return;
		}

		// The entry has already been dequeued, so a player not in the Enable state simply loses
		// it, and the timer stays at zero.
		if (cardEmotion.m_Player.m_PlayerState != NPlayerState.Enable)
		{
			return;
		}

		// 튜토리얼 진행중이면 음성 무시
		bool tutoring = false;
		if (NTutorialManagerGui.sm_Instance != null)
		{
			tutoring = NTutorialManagerGui.sm_Instance.IsTutoPlaying();
		}

		// 컷씬 진행중이면 음성 무시
		bool cutScene = false;
		if (NCutSceneDirector.sm_Instance != null)
		{
			cutScene = NCutSceneDirector.sm_Instance.IsPlaying();
		}
		
		// Outside BattleBegin in Challenge or PvPFriend mode, voices are suppressed the same way
		// as during a cutscene.
		if (NGameManager.sm_GameManager != null &&
		    NGameManager.sm_GameManager.m_GameState != NGameState.NGameState_BattleBegin)
		{
			if (NGameManager.sm_GameManager.GetGameMode() == NGameMode.Challenge ||
				NGameManager.sm_GameManager.GetGameMode() == NGameMode.PvPFriend)
			{
				cutScene = true;
			}
		}
		
		//@ 보이스
		AudioClip voiceClip = null;

		// 튜토리얼 진행중이거나 컷씬 진행중일땐 소리 안나고 시간 체크도 안함
		// 음성 체크해서 소리 나는 것만 시간 체크
		if (!IsPlayingVoice(cardEmotion.m_Player, cardEmotion.m_CardEmotion.m_Emotion) &&
			!tutoring && !cutScene && cardEmotion.m_WithVoice &&
		    cardEmotion.m_Player != null && cardEmotion.m_Player.ModelObjList.Count > 0)
		{
			// The voice clip is taken from the NModelEmotion on the first model object only.
			NModelEmotion modelEmotion = cardEmotion.m_Player.ModelObjList[0].GetComponent<NModelEmotion>();
			if (modelEmotion)
			{
				voiceClip = modelEmotion.GetEmotionVoiceClip(cardEmotion.m_CardEmotion.m_Emotion);
			}
			if (voiceClip != null && NAudioManager.sm_Instance != null)
			{
				NAudioManager.sm_Instance.Play(voiceClip, cardEmotion.m_Player.transform, gameObject.name, NAudioManager.AudioKind.voice);
			}
			
			if (voiceClip != null && cardEmotion.m_WithVoice)
			{
				// E.g. a 3.2 s clip holds the next queued entry for 3.2 unscaled seconds.
				m_ProcTime = voiceClip.length;
			}
		}
		else
		{
			// With no voice, the timer stays at zero, so the next entry can start on the next
			// ProcEmotion call.
			m_ProcTime = 0f;
		}

		// Set after the voice check, so IsPlayingVoice above compared against the previous entry;
		// a repeat of the same player and emotion right after expiry plays no voice.
		m_CurCardEmotion = cardEmotion;

		//@ 아이콘
		if (m_EmotionIconPrefab != null)
		{
			bool playGameGui = false;
			
			// gui active 상태일 때만 해야할 듯하다.
			if (NGameManager.sm_GameManager != null)
			{
				NGameState gameState = NGameState.NGameState_None;
				
				// 전투중일 경우
				gameState = NGameManager.sm_GameManager.GetGameState();
				// The icon shows only for states strictly between None and GameOverWait,
				// and only while the scene shows the game GUI.
				if (gameState > NGameState.NGameState_None && gameState < NGameState.NGameState_GameOverWait)
				{
					playGameGui = true;
				}

				// gui 가 안나오는 씬에서는 보이지 않게 한다.
				if (NSceneGameRootGui.sm_Instance != null && !NSceneGameRootGui.sm_Instance.ShowGameGui)
				{
					playGameGui = false;
				}
			}
			else
			{
				// Without a game manager, the icon is always shown.
				playGameGui = true;
			}
			 
			if (playGameGui == true)
			{
				GameObject emotionIcon = null;
				if (NManagerBase.sm_BaseInstance != null)
				{
					emotionIcon = NManagerBase.sm_BaseInstance.PushDialog(m_EmotionIconPrefab);
				}
				
				if (emotionIcon != null)
				{
					NCardEmotionIconGui iconGui = emotionIcon.GetComponent<NCardEmotionIconGui>();
					if (iconGui != null)
					{
						iconGui.m_Player = cardEmotion.m_Player;
						iconGui.m_AttachObj = cardEmotion.m_Player.gameObject;
						
						// 아이콘 설정
						if (iconGui.m_spEmotion != null)
						{
							NEmotion emotype = cardEmotion.m_CardEmotion.m_Emotion;
							if (emotype != NEmotion.None)
							{
								// The sprite name is built from the enum name, e.g. Fear gives
								// "emo_Fear", so the atlas needs a sprite for each emotion.
								iconGui.m_spEmotion.spriteName = "emo_" + emotype.ToString();
							}
							else
							{
								iconGui.m_spEmotion.enabled = false;
							}
						}
					}
				}
			}
		}

		// 버프
		if (cardEmotion.m_CardEmotion.m_Buff != null && NGameManager.sm_GameManager != null)
		{
			// The buff is applied even when the voice or icon was suppressed; it only needs a game
			// manager.
			cardEmotion.m_Player.m_Ability.AddBuffInstance(cardEmotion.m_Player, null, cardEmotion.m_CardEmotion.m_Buff, null, null, Vector3.zero, false, true);
		}
	}

	/// <summary>
	/// 다른 영웅들등장/호평/흑평/영웅재등장 감정표현 체크
	/// </summary>
	public void SetFeelEmotion(NPlayer nPlayer, bool withVoice)
	{
		if(nPlayer == null)
		{
			return;
		}
		
		if(NSession.sm_Session == null)
		{
			return;
		}
		
		NCardEmotionData cardEmotionData = null;
		if (NDataManager.sm_Instance != null)
		{
			// nPlayer.CardInst and its CardData are dereferenced without a null check.
			cardEmotionData = NDataManager.sm_Instance.FindCardEmotionData(nPlayer.CardInst.CardData.m_CardGroup);
		}
		
		if (cardEmotionData != null)
		{
			List<NPlayer> playerList = new List<NPlayer>();

			// Game stages take candidates from the manager for nPlayer's own team flag, and the
			// hero stage from NHeroManager; both exclude nPlayer by Card_Seq, and other stages
			// leave the list empty.
			switch (NSession.sm_Session.CurrentStage)
			{
				// 전투중에는 상대방만
				case NSceneStage.SceneStage_GameView:
				case NSceneStage.SceneStage_Game:
				{
					NCardManager manager = null;
					if (nPlayer.TeamFlag == NTeamFlag.User)
					{
						manager = NDeckManager.sm_Instance;
					}
					else
					{
						manager = NEnemyManager.sm_Instance;
					}
					
					if (manager != null && manager.m_PlayerList != null)
					{
						for (int i = 0; i < manager.m_PlayerList.Count; i++)
						{
							if (manager.m_PlayerList[i].m_Player.CardInst.Card_Seq != nPlayer.CardInst.Card_Seq)
							{
								playerList.Add(manager.m_PlayerList[i].m_Player);
							}
						}
					}
					
					break;
				}
				case NSceneStage.SceneStage_Hero:
				{
					if (NHeroManager.sm_Instance != null && NHeroManager.sm_Instance.m_PlayerList != null)
					{
						for (int i = 0; i < NHeroManager.sm_Instance.m_PlayerList.Length; i++)
						{
							if (NHeroManager.sm_Instance.m_PlayerList[i] != null &&
							    NHeroManager.sm_Instance.m_PlayerList[i].CardInst != null &&
							    NHeroManager.sm_Instance.m_PlayerList[i].CardInst.Card_Seq != nPlayer.CardInst.Card_Seq)
							{
								playerList.Add(NHeroManager.sm_Instance.m_PlayerList[i]);
							}
						}
					}
					
					break;
				}
			}
			
			if (playerList.Count > 0)
			{
				// nPlayer is the one that feels PartnerIn, once per listed player, with force set.
				FeelEmotion(nPlayer, NEmotion.PartnerIn, true, playerList.ToArray(), withVoice);
			}
		}

		// While a voice timer runs, each pass subtracts the same frame's unscaled delta again, so
		// every queued entry reaches DoEmotion inside this call; the return value is ignored, so
		// no hero signal is sent.
		while (m_CardEmotionList.Count > 0)
		{
			ProcEmotion();
		}
	}
	
	/// <summary>
	/// 감정표현중인지 여부
	/// </summary>
	/// <returns></returns>
	private bool IsPlayingVoice(NPlayer nPlayer, NEmotion emotion)
	{
		// True only when the current entry has the same player and the same emotion and was queued
		// with voice.
		if (m_CurCardEmotion != null && m_CurCardEmotion.m_Player == nPlayer &&
		    m_CurCardEmotion.m_WithVoice && m_CurCardEmotion.m_CardEmotion.m_Emotion == emotion)
		{
			return true;
		}
		
		return false;
	}

	public bool FlushEmotion()
	{
		bool flushed = false;
		
		// Drains the queue the same way as SetFeelEmotion; the result says whether anything was
		// queued on entry.
		while (m_CardEmotionList.Count > 0)
		{
			ProcEmotion();
			
			flushed = true;
		}
		
		return flushed;
	}
}
