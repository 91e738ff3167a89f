/*
 * Shows the detail panel for the selected raid boss: level, HP bar, difficulty, entry condition,
 * the player's rank and damage, the reward button, the attack icons and a countdown. NRaidInfoGui
 * sets SelectBoss and then calls InitRaidDetailInfo with the server detail. UpdateGui redraws
 * everything, and LateUpdate ticks the countdown each frame. When the countdown reaches zero,
 * UpdateGui moves the raid's local state from Ready to Progress or from Progress to End.
 */
using System;
using UnityEngine;

public class NRaidDetailInfo : MonoBehaviour
{
	public static NRaidDetailInfo sm_Instance;

	public NUpdateCardInstInfo m_CardInfo;
	protected NUpdateRaidBossInfo m_SelectBoss;
	public UILabel m_lbLevel;
	public UILabel m_lbHpMin;
	public UILabel m_lbHpMax;
	public UILabel m_lbName;
	public UILabel m_lbTimeText;
	public UILabel m_lbTime;
	public UILabel m_lbUserRank;
	public UILabel m_lbUserScore;
	public UILabel m_lbDifficult;
	public UILabel m_lbEnterCondition;
	public UIButton m_btnReward;
	public UISprite m_spNew;
	public GameObject m_spEnd;
	public UISlider m_slBossHp;
	public UISprite m_spAttribute;
	public GameObject m_spReady;
	public NetRaidDetailInfo m_Detailinfo;
	public GameObject[] m_spAttIcon;
	protected double m_Time;
	/// <summary>
	/// Cached end time of the selected raid, refreshed only by the SelectBoss setter.
	/// </summary>
	protected DateTime m_EndTime;

	public NUpdateRaidBossInfo SelectBoss
	{
		get { return m_SelectBoss; }
		set
		{
			// Only the property refreshes m_EndTime. InitRaidDetailInfo writes the field directly,
			// so SelectBoss must be set before InitRaidDetailInfo, as
			// NRaidInfoGui.OpenRaidDetailInfo does, or the countdown uses the previous raid's end
			// time.
			m_SelectBoss = value;
			if (value != null)
				m_EndTime = value.RaidInfo.EndDateTime;
		}
	}

	public void Awake()
	{
		sm_Instance = this;
	}

	public void Start()
	{
		// Labels start blank and the reward button starts disabled until a raid's detail arrives.
		if (m_lbLevel)
			m_lbLevel.text = string.Empty;
		if (m_lbHpMin)
			m_lbHpMin.text = string.Empty;
		if (m_lbHpMax)
			m_lbHpMax.text = string.Empty;
		if (m_lbName)
			m_lbName.text = string.Empty;
		if (m_lbDifficult)
			m_lbDifficult.text = string.Empty;
		if (m_lbEnterCondition)
			m_lbEnterCondition.text = string.Empty;
		if (m_lbTime)
			m_lbTime.text = string.Empty;
		if (m_lbUserRank)
			m_lbUserRank.text = string.Empty;
		if (m_lbUserScore)
			m_lbUserScore.text = string.Empty;
		if (m_btnReward)
			m_btnReward.isEnabled = false;
		if (m_spNew)
			m_spNew.gameObject.SetActive(false);
		if (m_spAttribute)
			m_spAttribute.gameObject.SetActive(true);
		if (m_spEnd)
			m_spEnd.SetActive(false);
		if (m_spReady)
			m_spReady.SetActive(false);
	}

	public void OnDestroy()
	{
		sm_Instance = null;
	}

	public void InitRaidDetailInfo(NUpdateRaidBossInfo bossinfo, NetRaidDetailInfo info)
	{
		m_SelectBoss = bossinfo;
		NAttribute attribute = bossinfo.RaidInfo != null ? bossinfo.RaidInfo.attribute : NAttribute.None;
		m_CardInfo.OverrideAttribute = attribute;
		m_CardInfo.Card_Data = bossinfo.m_CardInfo.Card_Data;
		m_Detailinfo = info;

		if (m_SelectBoss != null)
		{
			if (m_SelectBoss.m_RaidInst != null)
				m_SelectBoss.m_RaidInst.m_bNew = false;

			UpdateGui();
		}
	}

	public void UpdateGui()
	{
		if (m_SelectBoss == null || m_SelectBoss.RaidInfo == null || m_SelectBoss.RaidInfoData == null)
			return;

		if (m_lbLevel)
			m_lbLevel.text = string.Format("Lv.{0}", m_SelectBoss.RaidInfo.RaidLevel);

		if (m_lbHpMin)
			m_lbHpMin.text = NUtil.GetMoneyString(m_SelectBoss.RaidInfo.CurHP.ToString());

		if (m_lbHpMax)
			m_lbHpMax.text = NUtil.GetMoneyString(m_SelectBoss.RaidInfo.MaxHP.ToString());

		if (m_slBossHp)
		{
			// The float cast makes the division fractional. For example, 2500 of 10000 HP gives a
			// 0.25 fill.
			float hpRate = (float)m_SelectBoss.RaidInfo.CurHP / m_SelectBoss.RaidInfo.MaxHP;
			m_slBossHp.value = hpRate;
		}

		if (m_lbName && m_SelectBoss.m_CardInfo.Card_Data != null)
			m_lbName.text = m_SelectBoss.m_CardInfo.Card_Data.GetCardNameNS();

		if (m_lbDifficult != null)
			m_lbDifficult.text = NUtil.Localize(string.Format("Label_Difficulty_{0}_Color", m_SelectBoss.RaidInfoData.GetLevelOfDifficulty().ToString()));

		if (m_lbEnterCondition != null)
		{
			switch (m_SelectBoss.RaidInfoData.GetLevelOfDifficulty())
			{
				case NLevelOfDifficulty.Easy:
					m_lbEnterCondition.text = NUtil.Localize("Label_RaidEnter_Easy");
					break;
				case NLevelOfDifficulty.Normal:
					m_lbEnterCondition.text = NUtil.Localize("Label_RaidEnter_Normal");
					break;
				case NLevelOfDifficulty.Epic:
				case NLevelOfDifficulty.Hell:
					m_lbEnterCondition.text = NUtil.Localize("Label_RaidEnter_Epic");
					break;
			}
		}

		if (m_lbUserRank && m_Detailinfo != null)
			m_lbUserRank.text = string.Format(NUtil.Localize("Format_Rankings"), NUtil.GetMoneyString(m_Detailinfo.Rank.ToString()));

		if (m_lbUserScore && m_Detailinfo != null)
			m_lbUserScore.text = string.Format(NUtil.Localize("Format_Point"), NUtil.GetMoneyString(m_Detailinfo.Damage.ToString()));

		if (m_btnReward && m_Detailinfo != null)
		{
			bool canReward = false;
			// The reward is claimable only when it has not been received yet, the raid has ended,
			// and the player attacked at least once.
			if (!m_Detailinfo.IsRecvReward && m_SelectBoss.RaidInfo.IsProgress == RaidProgress.End && m_SelectBoss.RaidInfo.AttackCount > 0)
				canReward = true;

			if (canReward)
			{
				if (m_SelectBoss.RaidInfo.IsProgress != RaidProgress.End || m_SelectBoss.RaidInfo.AttackCount <= 0)
					canReward = false;
			}

			if (m_spNew)
				m_spNew.gameObject.SetActive(canReward);

			m_btnReward.isEnabled = canReward;
		}

		if (m_spAttIcon != null)
		{
			int attackCount = m_SelectBoss.RaidInfo.AttackCount;
			for (int i = 0; i < m_spAttIcon.Length; i++)
			{
				bool show = true;
				// Icons with an index below the attack count are hidden. For example, with 5 icons
				// and 2 attacks, icons 0 and 1 are hidden and 2 to 4 are shown.
				if (i < attackCount)
					show = false;
				m_spAttIcon[i].SetActive(show);
			}
		}

		if (m_SelectBoss != null)
		{
			DateTime now = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			// Counts down to the end time, or to the start time while the raid is Ready. Negative
			// values are clamped to 0.
			TimeSpan remain = m_EndTime - now;
			if (m_SelectBoss.RaidInfo.IsProgress == RaidProgress.Ready)
				remain = m_SelectBoss.RaidInfo.StartDateTime - now;

			m_Time = remain.TotalSeconds;
			if (m_Time <= 0d)
				m_Time = 0d;

			bool isReady = false;
			bool isEnd = false;

			if (m_lbTimeText)
			{
				if (m_SelectBoss.RaidInfo.IsProgress == RaidProgress.Ready)
					m_lbTimeText.text = NUtil.Localize("Label_Raid_Ready_Time");
				else
					m_lbTimeText.text = NUtil.Localize("Label_Raid_Remain_Time");
			}

			if (m_lbTime)
				m_lbTime.text = NDataManager.GetTimeText(m_Time, false);

			if (m_SelectBoss.RaidInfo.IsProgress == RaidProgress.End)
			{
				isEnd = true;
			}
			else
			{
				// At zero, a Ready raid becomes Progress locally, and a Progress raid becomes End
				// and shows the end label and marker. These changes are not sent to the server.
				switch (m_SelectBoss.RaidInfo.IsProgress)
				{
					case RaidProgress.Ready:
						if (m_Time == 0d)
							m_SelectBoss.RaidInfo.IsProgress = RaidProgress.Progress;
						else
							isReady = true;
						break;
					case RaidProgress.Progress:
						if (m_Time == 0d)
						{
							isEnd = true;
							m_SelectBoss.RaidInfo.IsProgress = RaidProgress.End;
						}
						break;
				}
			}

			if (m_lbTime && isEnd)
				m_lbTime.text = NUtil.Localize("Label_Raid_End");

			if (m_spEnd)
				m_spEnd.SetActive(isEnd);

			if (m_spReady)
				m_spReady.SetActive(isReady);
		}
	}

	public void LateUpdate()
	{
		// Runs only for a raid with m_bRaidAct set, and calls UpdateGui once the countdown hits
		// zero so the state change above takes effect.
		if (m_SelectBoss != null && m_SelectBoss.RaidInfo != null && m_SelectBoss.m_bRaidAct)
		{
			DateTime now = NSession.sm_Session.GetServerTimeNow();
			TimeSpan remain = m_EndTime - now;
			if (m_SelectBoss.RaidInfo.IsProgress == RaidProgress.Ready)
				remain = m_SelectBoss.RaidInfo.StartDateTime - now;

			if (m_Time != remain.TotalSeconds)
			{
				m_Time = remain.TotalSeconds;
				if (m_Time <= 0d)
					m_Time = 0d;

				if (m_lbTime)
					m_lbTime.text = NDataManager.GetTimeText(m_Time, false);

				if (m_Time == 0d)
					UpdateGui();
			}
		}
	}

	public void OnClick_Reward()
	{
		if (NSession.sm_Session)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_RaidReward(m_SelectBoss.RaidInfo.RaidSeq));
	}

	public void Onclick_RewardView()
	{
		// Opens the reward list dialog through the raid manager's dialog stack.
		NRaidManager.sm_Instance.PushDialog("bundle/gui/raid/NPanelRaidRewardDlgPrefab.prefab", GameLoad.CachingType.Mortality_LoadStep);
	}

	public void Onclick_ToShop()
	{
		// The trophy page is requested before the scene load, so the shop opens on it.
		NShopInven.sm_Instance.TryShopPage = NShopPage.ShopPage_Trophy;
		if (NManagerBase.sm_BaseInstance != null)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Shop;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
	}

	public int GetSelectBossMaxHP()
	{
		if (m_SelectBoss != null && m_SelectBoss.RaidInfo != null)
			return (int)m_SelectBoss.RaidInfo.MaxHP;
		return 0;
	}
}
