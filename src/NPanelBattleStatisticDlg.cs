using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle statistics of the deck after a battle: one row per unit for the shown statistic
/// (damage, physical, magic, hits, heal), sorted by value. The rows scale against the best unit.
/// </summary>
public class NPanelBattleStatisticDlg : NGuiBase
{
	public enum NBattleStatisticType
	{
		Damage = 0,
		Ad,
		Ap,
		OnHit,
		Heal,
		Max,
	}

	public static NPanelBattleStatisticDlg sm_Instance = null;

	public UIGrid m_Grid = null;
	public GameObject m_StatisticObjPrefab = null;

	protected NBattleStatisticType m_BattleStatisticType = NBattleStatisticType.Damage;
	public NBattleStatisticType BattleStatisticType { get { return m_BattleStatisticType; } }

	protected List<NBattleStatisticObjGui> m_StatisticObjList = new List<NBattleStatisticObjGui>();

	protected virtual void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		UpdateBattleStatistic();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (sm_Instance == this)
			sm_Instance = null;
	}

	protected List<NPlayerStateInfo> GetStatisticList()
	{
		List<NPlayerStateInfo> infoList = new List<NPlayerStateInfo>();
		if (NDeckManager.sm_Instance != null)
		{
			infoList.AddRange(NDeckManager.sm_Instance.m_PlayerList.FindAll(s => s != null && s.m_Player != null));
		}

		return infoList;
	}

	public static int GetValue(NPlayerStateInfo info, NBattleStatisticType statisticType)
	{
		if (info == null)
			return 0;

		switch (statisticType)
		{
			case NBattleStatisticType.Damage: return info.m_AttAd + info.m_AttAp;
			case NBattleStatisticType.Ad: return info.m_AttAd;
			case NBattleStatisticType.Ap: return info.m_AttAp;
			case NBattleStatisticType.OnHit: return info.m_OnHit;
			case NBattleStatisticType.Heal: return info.m_Heal;
		}

		return 0;
	}

	/// <summary>
	/// The best value of the statistic among the deck units.
	/// </summary>
	public int GetMaxValue(NBattleStatisticType statisticType)
	{
		int maxValue = 0;
		foreach (NPlayerStateInfo info in GetStatisticList())
		{
			maxValue = Mathf.Max(maxValue, GetValue(info, statisticType));
		}

		return maxValue;
	}

	/// <summary>
	/// Rebuilds the rows for the shown statistic, best unit first.
	/// </summary>
	public void UpdateBattleStatistic()
	{
		if (m_Grid == null || m_StatisticObjPrefab == null)
			return;

		foreach (NBattleStatisticObjGui objGui in m_StatisticObjList)
		{
			if (objGui != null)
				Destroy(objGui.gameObject);
		}
		m_StatisticObjList.Clear();

		List<NPlayerStateInfo> infoList = GetStatisticList();
		infoList.Sort((a, b) => GetValue(b, m_BattleStatisticType).CompareTo(GetValue(a, m_BattleStatisticType)));

		foreach (NPlayerStateInfo info in infoList)
		{
			GameObject obj = NGuiBase.AddChild(m_Grid.gameObject, m_StatisticObjPrefab);
			if (obj == null)
				continue;

			NBattleStatisticObjGui objGui = obj.GetComponent<NBattleStatisticObjGui>();
			if (objGui != null)
			{
				objGui.PlayerStateInfo = info;
				m_StatisticObjList.Add(objGui);
			}
		}

		m_Grid.Reposition();
	}

	/// <summary>
	/// Shows the next statistic (damage, physical, magic, hits, heal, then damage again).
	/// </summary>
	public void OnClick_NextStatistic()
	{
		m_BattleStatisticType = (NBattleStatisticType)(((int)m_BattleStatisticType + 1) % (int)NBattleStatisticType.Max);

		UpdateBattleStatistic();
	}
}
