using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Root of the daily dungeon scene: shows the chosen dungeon and difficulty and the rewards of the
/// matching stage.
/// </summary>
public class NSceneDailyDungeonRootGui : NSceneRootGuiBase
{
	public static NSceneDailyDungeonRootGui	sm_Instance = null;

	public UILabel		m_TxDungeonName;
	public UILabel		m_TxDayOfWeek;
	public UILabel		m_TxDifficulty;
	public UIGrid		m_RewardGrid;
	public GameObject	m_RewardItemPrefab;
	public GameObject	m_RewardCardPrefab;

	protected NDailyDungeonData		m_DailyDungeonData = null;
	protected NLevelOfDifficulty	m_Difficulty = NLevelOfDifficulty.Easy;

	protected override void Awake()
	{
		base.Awake();
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public void UpdateDifficulty(NDailyDungeonData dailyDungeonData, NLevelOfDifficulty difficulty)
	{
		m_DailyDungeonData = dailyDungeonData;
		m_Difficulty = difficulty;

		if (m_TxDungeonName != null)
			m_TxDungeonName.text = dailyDungeonData != null ? dailyDungeonData.GetNameNS() : string.Empty;
		if (m_TxDayOfWeek != null)
			m_TxDayOfWeek.text = dailyDungeonData != null ? dailyDungeonData.GetDayOfWeekNS() : string.Empty;

		if (m_TxDifficulty != null)
		{
			NDailyDungeonStageData stageData = FindStage();
			m_TxDifficulty.text = stageData != null ? stageData.GetDifficultyNs() : string.Empty;
		}
	}

	/// <summary>
	/// Opens the start dialog of the dungeon shown at its difficulty; before one is shown, of the
	/// day's dungeon (the week's first when the day has none).
	/// </summary>
	public void OnClick_StartDailyGame()
	{
		NDailyDungeonData dungeon = m_DailyDungeonData;
		if (dungeon == null && NDataManager.sm_Instance != null && NDataManager.sm_Instance.DATA_DAILY_DUNGEON_LIST.Count > 0)
		{
			DayOfWeek today = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow().DayOfWeek : DateTime.Now.DayOfWeek;
			dungeon = NDataManager.sm_Instance.DATA_DAILY_DUNGEON_LIST.Find(d => d.DayOfWeek == today) ?? NDataManager.sm_Instance.DATA_DAILY_DUNGEON_LIST[0];
		}
		if (dungeon == null || NPopupManager.sm_Instance == null)
			return;

		NPopupManager.sm_Instance.Add_Daily(NConstants.NStartDailyGameDlgPreFab_Path, dungeon, m_Difficulty);
		NPopupManager.sm_Instance.PushPopup();
	}

	/// <summary>
	/// Lists every reward of the stage for the chosen difficulty; items and currencies use the
	/// item icon, cards the card icon.
	/// </summary>
	public void Build_RewardInfo()
	{
		if (m_RewardGrid == null)
			return;

		NGuiBase.UnActiveChild(m_RewardGrid);

		NDailyDungeonStageData dailyStage = FindStage();
		NStageData stageData = dailyStage != null ? NDataManager.sm_Instance.FindStageData(dailyStage.stageId) : null;
		if (stageData == null || stageData.m_RewardData == null)
			return;

		List<NRewardData.RewardInfo> rewardList = stageData.m_RewardData.GetRewardAll();
		if (rewardList == null)
			return;

		foreach (NRewardData.RewardInfo reward in rewardList)
		{
			if (reward.reposit == NRewardReposit.CardInven)
			{
				NCardData cardData = NDataManager.sm_Instance.FindCardData(reward.index);
				if (cardData == null)
					continue;

				GameObject cardObj = GetRewardObj<NUpdateCardInstInfo>(m_RewardCardPrefab);
				if (cardObj == null)
					continue;

				NUpdateCardInstInfo cardInfo = cardObj.GetComponent<NUpdateCardInstInfo>();
				if (cardInfo != null)
					cardInfo.Card_Data = cardData;
			}
			else
			{
				NItemData itemData = NDataManager.sm_Instance.FindItemData(reward.index);
				if (itemData == null)
					continue;

				GameObject itemObj = GetRewardObj<NUpdateItemInfo>(m_RewardItemPrefab);
				if (itemObj == null)
					continue;

				NUpdateItemInfo itemInfo = itemObj.GetComponent<NUpdateItemInfo>();
				if (itemInfo != null)
					itemInfo.Item_Data = itemData;
			}
		}

		m_RewardGrid.Reposition();
	}

	NDailyDungeonStageData FindStage()
	{
		if (m_DailyDungeonData == null || m_DailyDungeonData.stageData == null)
			return null;

		return m_DailyDungeonData.stageData.Find(s => s != null && s.difficulty == m_Difficulty);
	}

	// Reuses a hidden icon of the same kind before making a new one.
	GameObject GetRewardObj<T>(GameObject prefab) where T : MonoBehaviour
	{
		GameObject obj = NGuiBase.GetUnActiveChild<T>(m_RewardGrid.transform);
		if (obj == null && prefab != null)
			obj = NGuiBase.AddChild(m_RewardGrid.gameObject, prefab);
		return obj;
	}
}
