using System;
using WebPacket;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's collections: which collection rewards were taken, and whether one is ready to take
/// (its cards gathered, or put in the selected base troop with the jobs asked for).
/// </summary>
public class NCollectionInven : MonoBehaviour
{
	public static NCollectionInven sm_Instance = null;

	// 보상 받은 컬렉션
	[HideInInspector]
	public List<uint> m_TakeList = new List<uint>();

	// 받을 수 있는 보상이 있음
	[HideInInspector]
	public bool m_NewReward = false;

	protected bool m_InfoLoaded = false;

	private void Awake()
	{
		sm_Instance = this;
	}

	private void OnDestroy()
	{
		sm_Instance = null;
	}

	public void Clear()
	{
		m_TakeList = new List<uint>();
		m_NewReward = false;
		m_InfoLoaded = false;
	}

	/// <summary>
	/// Asks for the taken list; without force only until it has been asked once.
	/// </summary>
	public void RequestCollectInfo(bool force)
	{
		if (NSession.sm_Session == null)
			return;

		if (m_InfoLoaded && force == false)
			return;

		m_InfoLoaded = true;
		NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_CollectionInfo());
	}

	public void RecvCollectionClear(uint key)
	{
		if (m_TakeList == null)
			m_TakeList = new List<uint>();

		if (m_TakeList.Contains(key) == false)
			m_TakeList.Add(key);
	}

	public bool IsTake(int collectIndex)
	{
		return m_TakeList != null && m_TakeList.Contains((uint)collectIndex);
	}

	/// <summary>
	/// Not taken yet and every condition of the collection met.
	/// </summary>
	public bool IsPossibleTake(int collectIndex)
	{
		if (IsTake(collectIndex) || NDataManager.sm_Instance == null)
			return false;

		NCollectData data = NDataManager.sm_Instance.FindCollectData(collectIndex);
		if (data == null)
			return false;

		switch (data.m_CollectType)
		{
			case NCollect.TroopIn:
				return IsTroopInComplete(data);
			case NCollect.Collect:
				return IsCollectComplete(data);
		}
		return false;
	}

	/// <summary>
	/// Every listed card owned once (it is in the card library).
	/// </summary>
	bool IsCollectComplete(NCollectData data)
	{
		if (NUserInstance.sm_Instance == null || NUserInstance.sm_Instance.ExistedCardData == null)
			return false;

		foreach (int cardIndex in data.m_Cards)
		{
			if (NDataManager.sm_Instance.FindCardData(cardIndex) == null)
				continue;

			if (NUserInstance.sm_Instance.ExistedCardData.ContainsKey((uint)cardIndex) == false)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Every listed card in the selected base troop, and as many cards of each listed job.
	/// </summary>
	bool IsTroopInComplete(NCollectData data)
	{
		if (NCardTroopInven.sm_Instance == null || NCardTroopInven.sm_Instance.TroopDic == null)
			return false;

		NCardInstance[] troopDeck = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardArray(TroopType.Troop_Base, NCardTroopInven.sm_Instance.SelectedTroopsNo);
		if (troopDeck == null)
			return false;

		foreach (int cardIndex in data.m_Cards)
		{
			NCardData cardData = NDataManager.sm_Instance.FindCardData(cardIndex);
			if (cardData == null)
				continue;

			if (Array.Find(troopDeck, s => s != null && s.m_CardIndex == cardData.m_CardIndex) == null)
				return false;
		}

		foreach (KeyValuePair<NJobType, int> pair in data.m_Jobs)
		{
			if (pair.Key == NJobType.None || pair.Value <= 0)
				continue;

			if (Array.FindAll(troopDeck, s => s != null && s.GetJobType() == pair.Key).Length < pair.Value)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Marks a reward as waiting when any collection can be taken.
	/// </summary>
	public void UpdateNewCollection()
	{
		m_NewReward = false;
		if (NDataManager.sm_Instance == null)
			return;

		foreach (int collectIndex in NDataManager.sm_Instance.DATA_COLLECT_MAP.Keys)
		{
			if (IsPossibleTake(collectIndex))
			{
				m_NewReward = true;
				break;
			}
		}
	}
}
