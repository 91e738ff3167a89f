using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Death temple (survival) overview: the player's ranks, points, last wave and play time, the
/// tier emblem, and the death temple deck.
/// </summary>
public class NSurvivalInfoGui : NGuiBase
{
	public static NSurvivalInfoGui	sm_Instance = null;

	public UILabel		m_txMyRank;
	public UILabel		m_txTierRank;
	public UILabel		m_txPoint;
	public UILabel		m_txLastWave;
	public UILabel		m_txPlayTime;
	public UISprite		m_GroupEmblem;
	public UILabel		m_TierNum;

	// One deck card icon is cloned under each slot widget.
	public GameObject[]	m_wgtIcon;
	public GameObject	m_objIcon;

	protected List<NUpdateCardInstInfo>	m_CardInfoList = new List<NUpdateCardInstInfo>();

	protected void Awake()
	{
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

	static string RankText(ulong rank)
	{
		// Rank 0 means outside the rankings.
		return rank == 0 ? NUtil.Localize("TagOutsideRankings") : string.Format(NUtil.Localize("Format_Rankings"), rank);
	}

	public void UpdateGui()
	{
		// The deck is drawn now when no troop request went out; the reply draws it otherwise.
		if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.Request_TroopsInfo(TroopType.Troop_DeathTemple) == false)
			UpdateGuiByTroopsInfo();

		if (NSurvivalInven.sm_Instance == null)
			return;

		NDeathTempleInfo info = NSurvivalInven.sm_Instance.m_DeathTempleInfo;

		if (m_txMyRank != null)
			m_txMyRank.text = RankText(info.m_myRank);
		if (m_txTierRank != null)
			m_txTierRank.text = RankText(info.m_tierRank);
		if (m_txPoint != null)
			m_txPoint.text = info.SurvivalPoint.ToString();
		if (m_txLastWave != null)
			m_txLastWave.text = info.m_lastWave.ToString();
		if (m_txPlayTime != null)
			m_txPlayTime.text = NUtil.GetTimeString(System.TimeSpan.FromSeconds(info.m_playTime));

		Tier tier = NDataManager.FindDeathTempleTierByLP(info.SurvivalPoint);
		TierGroup tierGroup = NDataManager.FindDeathTempleTierGroupByLP(info.SurvivalPoint);
		string groupEmblem = string.Empty;
		string tierEmblem = string.Empty;
		NPvpInfo.GetTierNames(tierGroup, tier, out groupEmblem, out tierEmblem);

		if (m_GroupEmblem != null)
			m_GroupEmblem.spriteName = groupEmblem;
		if (m_TierNum != null)
		{
			int tierNum = NPvpInfo.ConvertTierNum(tier);
			// Champion and tiers without a number show no number.
			m_TierNum.gameObject.SetActive(tierGroup != TierGroup.Champion && tierNum != 0);
			m_TierNum.text = tierNum.ToString();
		}
	}

	/// <summary>
	/// Shows the cards of the death temple deck in their slots (slot 1 is icon 0).
	/// </summary>
	public void UpdateGuiByTroopsInfo()
	{
		if (NCardTroopInven.sm_Instance == null || NCardTroopInven.sm_Instance.TroopDic == null)
			return;

		if (m_CardInfoList.Count == 0 && m_wgtIcon != null && m_objIcon != null)
		{
			for (int i = 0; i < m_wgtIcon.Length; ++i)
			{
				GameObject cloneObj = NGuiBase.AddChild(m_wgtIcon[i], m_objIcon, false);
				if (cloneObj == null)
					continue;

				NUpdateCardInstInfo cardInfo = cloneObj.GetComponent<NUpdateCardInstInfo>();
				if (cardInfo != null)
					m_CardInfoList.Add(cardInfo);
				cloneObj.SetActive(false);
			}
		}

		List<NCardInstance> deck = NCardTroopInven.sm_Instance.TroopDic.GetDeckCardList(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1);
		for (int i = 0; i < m_CardInfoList.Count; ++i)
		{
			int targetSlot = i + 1;
			NCardInstance cardInst = deck != null ? deck.Find(s => s.GetDeckSlotPos(TroopType.Troop_DeathTemple, NTroopsNo.TroopsNo_1) == targetSlot) : null;

			m_CardInfoList[i].gameObject.SetActive(cardInst != null);
			if (cardInst != null)
				m_CardInfoList[i].Card_Inst = cardInst;
		}
	}
}
