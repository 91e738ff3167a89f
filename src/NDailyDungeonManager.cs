using System;
using UnityEngine;

/// <summary>
/// Scene manager of the daily dungeon: keeps the dungeon and difficulty chosen to enter, today's
/// entry count and whether the free entry is still open.
/// </summary>
public class NDailyDungeonManager : NManagerBase
{
	/// <summary>
	/// The dungeon and difficulty the start request goes out for.
	/// </summary>
	public class NDailySendData
	{
		public NDailyDungeonData m_selectDaily = null;
		public NLevelOfDifficulty m_Difficulty = NLevelOfDifficulty.Easy;

		/// <summary>
		/// Stage of the chosen difficulty; the first stage when the dungeon has none of it.
		/// </summary>
		public NDailyDungeonStageData GetStageData()
		{
			if (m_selectDaily == null || m_selectDaily.stageData == null || m_selectDaily.stageData.Count == 0)
				return null;

			NDailyDungeonStageData stageData = m_selectDaily.stageData.Find((NDailyDungeonStageData s) => { return s != null && s.difficulty == m_Difficulty; });
			if (stageData == null)
				stageData = m_selectDaily.stageData[0];

			return stageData;
		}
	}

	public static NDailyDungeonManager sm_Instance = null;

	protected NDailySendData m_SendData = new NDailySendData();
	protected bool m_CanFreeStart = true;
	protected DateTime m_FreeStartTime = DateTime.MinValue;	// server time the free entry opens again

	public NDailySendData SendData
	{
		get { return m_SendData; }
	}

	// Entries made today.
	public int PlayCount { get; set; }

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		if (NSession.sm_Session)
		{
			NSession.sm_Session.ToSceneStage = NSession.sm_Session.CurrentStage;
			NSession.sm_Session.CurrentStage = NSceneStage.SceneStage_Daily;
			NSession.sm_Session.PushSceneStage(NSession.sm_Session.CurrentStage);
		}

		base.Start();

		// Entry count and free entry come from the server on every visit.
		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_DailyDungeonInfo());

		if (NUserInstance.sm_Instance != null)
			NUserInstance.sm_Instance.ProcessTutorial();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
	}

	/// <summary>
	/// Stores whether the free entry is open. A used free entry opens again at the next server
	/// midnight.
	/// </summary>
	public void RemainTimer(bool canFreeStart)
	{
		m_CanFreeStart = canFreeStart;

		if (canFreeStart)
		{
			m_FreeStartTime = DateTime.MinValue;
			return;
		}

		DateTime now = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
		m_FreeStartTime = now.Date.AddDays(1);
	}

	/// <summary>
	/// Ruby price of a paid entry for the chosen difficulty; a dungeon of another weekday costs
	/// more than today's.
	/// </summary>
	public int GetUseRuby()
	{
		DayOfWeek today = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow().DayOfWeek : DateTime.Now.DayOfWeek;
		bool otherDay = (m_SendData.m_selectDaily != null && m_SendData.m_selectDaily.DayOfWeek != today);

		uint price = 0;
		switch (m_SendData.m_Difficulty)
		{
			case NLevelOfDifficulty.Easy:
				price = otherDay ? NConstantsCS.DailyDungeonStartOtherDayRuby.DAILY_DUNGEON_START_AGAIN_RUBY_EASY : NConstantsCS.DailyDungeonStartAgainRuby.DAILY_DUNGEON_START_AGAIN_RUBY_EASY;
				break;
			case NLevelOfDifficulty.Normal:
				price = otherDay ? NConstantsCS.DailyDungeonStartOtherDayRuby.DAILY_DUNGEON_START_AGAIN_RUBY_NORMAL : NConstantsCS.DailyDungeonStartAgainRuby.DAILY_DUNGEON_START_AGAIN_RUBY_NORMAL;
				break;
			case NLevelOfDifficulty.Epic:
				price = otherDay ? NConstantsCS.DailyDungeonStartOtherDayRuby.DAILY_DUNGEON_START_AGAIN_RUBY_EPIC : NConstantsCS.DailyDungeonStartAgainRuby.DAILY_DUNGEON_START_AGAIN_RUBY_EPIC;
				break;
			case NLevelOfDifficulty.Hell:
				price = otherDay ? NConstantsCS.DailyDungeonStartOtherDayRuby.DAILY_DUNGEON_START_AGAIN_RUBY_HELL : NConstantsCS.DailyDungeonStartAgainRuby.DAILY_DUNGEON_START_AGAIN_RUBY_HELL;
				break;
			default:
				price = otherDay ? NConstantsCS.DailyDungeonStartOtherDayRuby.DAILY_DUNGEON_START_AGAIN_RUBY_FIRE_HELL : NConstantsCS.DailyDungeonStartAgainRuby.DAILY_DUNGEON_START_AGAIN_RUBY_FIRE_HELL;
				break;
		}

		return (int)price;
	}

	/// <summary>
	/// Back to the screen that opened the dungeon; coming from a game, the lobby.
	/// </summary>
	public void ChangeToLobby()
	{
		if (IsScreenFadePresent())
			return;

		if (NSession.sm_Session != null)
		{
			NSceneStage preStage = NSession.sm_Session.PopSceneStage();
			if (preStage == NSceneStage.SceneStage_Game || preStage == NSceneStage.SceneStage_None)
				preStage = NSceneStage.SceneStage_Lobby;

			NSession.sm_Session.ToSceneStage = preStage;
		}

		LoadToSceneStage();
	}
}
