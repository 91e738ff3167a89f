/*
 * Raid boss list entry. Assigning RaidInfo looks up the inventory entry, the raid table row and
 * the boss card, then UpdateGui fills in the level, HP percentage, countdown, attack markers,
 * attribute and difficulty. LateUpdate recomputes the remaining time from server time each frame
 * and calls UpdateGui once it reaches zero. UpdateGui moves the shared raid info from Ready to
 * Progress or from Progress to End. The two refresh checks are throttles whose flags a coroutine
 * clears after five seconds.
 */
using UnityEngine;
using System;
using System.Collections;


public class NUpdateRaidBossInfo : MonoBehaviour
{
	public NRaidInstance m_RaidInst;

	public UILabel			m_lbLevel;
	public UILabel			m_lbHp;
	public UILabel			m_lbTime;
	public UISlider 		m_sliderHp;
	public NUpdateCardInstInfo	m_CardInfo;

	public GameObject		m_spNew;
	public GameObject[]		m_spAttack;
	public UISprite			m_Attribute;
	public UILabel			m_TxDifficult;

	public UILabel			m_lbEndTime;
	
	protected NetRaidInfo	m_RaidInfo;
	protected NRaidInfoData			m_RaidInfoData;

	/// <summary>
	/// These flags are true while a five-second window is open. OnDisable clears them because a
	/// deactivated object's coroutines stop and would never clear them.
	/// </summary>
	protected bool			m_bInfoReflashTime = false;
	protected bool			m_bRankReflashTiem = false;
	protected NetRaidDetailInfo m_RaidDetailInfo;
	protected System.Collections.Generic.List<RaidRankingInfo> m_RankList;

	public GameObject		m_objSelect;
	public GameObject		m_objEnd;
	public GameObject		m_objReady;
	
	[HideInInspector]
	public double			m_Time;
	/// <summary>
	/// Gates the countdown in LateUpdate. UpdateGui sets it to true on every call and clears it
	/// only when the raid ends.
	/// </summary>
	public bool				m_bRaidAct = true;

	/// <summary>
	/// 레이드 보스 정보
	/// </summary>
	public NetRaidInfo RaidInfo
	{
		set 
		{ 
			// Every assignment reloads all lookups and the display, even when the value is the
			// same.
			m_RaidInfo = value;
			InitRaidBossInfo();
		}
		get { return m_RaidInfo; }
	}

	public NRaidInfoData RaidInfoData
	{
		get { return m_RaidInfoData; }
	}


	public NetRaidDetailInfo RaidDetailInfo
	{
		get 
		{
			return m_RaidDetailInfo;
		}
		set 
		{ 
			m_RaidDetailInfo = value;
		}
	}

	public System.Collections.Generic.List<RaidRankingInfo> RankList
	{
		get 
		{
			return m_RankList;
		}

		set
		{
			m_RankList = value;
		}
	}

	protected virtual void Awake()
	{
		InitCardInfo();
	}

	void OnDisable()
	{
		m_bInfoReflashTime = false;
		m_bRankReflashTiem = false;
	}

	public virtual void InitCardInfo()
	{
		if(m_lbLevel != null)	m_lbLevel.text	= string.Empty;
		if(m_lbHp != null)		m_lbHp.text		= string.Empty;
		if(m_lbTime != null)	m_lbTime.text	= string.Empty;
		if(m_sliderHp != null)	m_sliderHp.value = 0.0f;
		if(m_objEnd != null)	m_objEnd.SetActive(false);
		if(m_objSelect != null)	m_objSelect.SetActive(false);

		if(m_Attribute != null)		m_Attribute.gameObject.SetActive(false);
		if(m_TxDifficult != null)	m_TxDifficult.text = string.Empty;
		if(m_lbEndTime != null)		m_lbEndTime.text = string.Empty;
		if(m_objReady != null)		m_objReady.SetActive(false);
	}

	public void LateUpdate()
	{
		if(m_bRaidAct && m_RaidInfo != null)
		{
			// A Ready raid counts down to StartDateTime and any other state counts down to
			// EndDateTime. This assumes the session exists.
			DateTime nowDate = NSession.sm_Session.GetServerTimeNow();
			TimeSpan tsTime = m_RaidInfo.EndDateTime - nowDate;

			if(m_RaidInfo != null)
			{
				// A raid that has not started counts down to its start instead of its end, using
				// server time.
				if(m_RaidInfo.IsProgress == RaidProgress.Ready)
					tsTime = m_RaidInfo.StartDateTime - nowDate;
			}

			// While the time stays past zero, each new negative reading clamps to 0 and calls
			// UpdateGui again. It stops once the raid ends and m_bRaidAct is cleared.
			if(m_Time != tsTime.TotalSeconds)
			{
				m_Time = tsTime.TotalSeconds;
				if(m_Time <= 0.0)	m_Time = (double)0.0f;
				if(m_lbTime != null)
					m_lbTime.text = NDataManager.GetTimeText(m_Time, false);
				if(m_Time == 0.0)
				{
					UpdateGui();
				}
			}
		}
	}

	public void InitRaidBossInfo()
	{
		if(m_RaidInfo != null)
		{
			if(NRaidInven.sm_Instance != null)
				m_RaidInst = NRaidInven.sm_Instance.FindToIndex(m_RaidInfo.RaidSeq);
			
			
			if(NDataManager.sm_Instance.DATA_RAIDINFO_MAP != null
				&& NDataManager.sm_Instance.DATA_RAIDINFO_MAP.ContainsKey((int)m_RaidInfo.RaidIdx))
			{
				// If the index is absent, m_RaidInfoData keeps whatever it held before.
				m_RaidInfoData = NDataManager.sm_Instance.DATA_RAIDINFO_MAP[(int)m_RaidInfo.RaidIdx];
			}

			if(null != m_RaidInfoData)
			{
				NStageData stage_data = NDataManager.sm_Instance.FindStageData(m_RaidInfoData.m_StageIdx);
				
				if(null != stage_data)
				{
					int troop_idx = 0;

					// The boss troop is taken as the first troop of the first spawn wave, so both
					// lists must be non-empty.
					troop_idx = stage_data.m_SpawnWaveTroopList[0].m_TroopList[0];

					NTroopData troop_data = NDataManager.sm_Instance.FindTroopData(troop_idx);

					NCardData card_data = troop_data.FindCardDataByClass(NConstantsCS.Troops.Mob_Class_Raid);
					if(null != card_data)
					{
						NAttribute attr = RaidInfo != null ? RaidInfo.attribute : NAttribute.None;

						// The raid's own attribute overrides the card's attribute on the shared
						// card display.
						m_CardInfo.OverrideAttribute = attr;
						m_CardInfo.Card_Data = card_data;
					}
				}
				else
				{
					// Missing stage data shows a notice, but UpdateGui still runs below.
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Adventure_0001"), null);
				}
			}
		}

		UpdateGui();
	}
	
	public void UpdateGui()
	{
		if(null == m_CardInfo || null == m_RaidInfo)
			return;
		
		if(m_lbLevel != null)
			m_lbLevel.text = string.Format("Lv.{0}", m_RaidInfo.RaidLevel);
		
		// Example: CurHP 2500 of MaxHP 10000 gives 0.25, which shows as "25.00%" and a slider at
		// 0.25. Only negative values are clamped.
		float hp = ((float)m_RaidInfo.CurHP / m_RaidInfo.MaxHP);
		if(hp <= 0.0f)
			hp = 0.0f;
		
		if(m_lbHp != null)
			m_lbHp.text		= string.Format("{0:F2}%", hp*100);
		
		if(m_sliderHp != null)
			m_sliderHp.value	= hp;
		
		if(m_spNew != null && m_RaidInst != null)
		{
			m_spNew.gameObject.SetActive(m_RaidInst.m_bNew);
		}


		DateTime nowDate = NSession.sm_Session.GetServerTimeNow();
		TimeSpan tsTime = m_RaidInfo.EndDateTime - nowDate;
		
		if(m_RaidInfo != null)
		{
			if(m_RaidInfo.IsProgress == RaidProgress.Ready)
				tsTime = m_RaidInfo.StartDateTime - nowDate;
		}
		
		
		m_Time = tsTime.TotalSeconds;
		if(m_Time <= 0.0)	m_Time = (double)0.0f;
		
		bool ready = false;
		bool end = false;
		if(m_lbTime != null)
			m_lbTime.text = NDataManager.GetTimeText(m_Time, false);
		
		m_bRaidAct = true;
		// End stays End. A Ready raid at zero becomes Progress without showing the ready marker. A
		// Progress raid at zero becomes End.
		if(m_RaidInfo.IsProgress == RaidProgress.End)
		{
			end = true;
		}
		else
		{
			switch(m_RaidInfo.IsProgress)
			{
			case RaidProgress.Ready:
				if(m_Time == 0.0)
				{
					// This changes the shared NetRaidInfo object. The next LateUpdate then counts
					// toward EndDateTime.
					m_RaidInfo.IsProgress = RaidProgress.Progress;
				}
				else
				{
					ready = true;
				}
				break;
			case RaidProgress.Progress:
				if(m_Time == 0.0)
				{
					end = true;
					m_RaidInfo.IsProgress = RaidProgress.End;
				}
				break;
			}
		}
		if(m_lbTime != null)
		{
			// m_bRaidAct is cleared only inside the m_lbTime check, so without that label the
			// countdown keeps running after the end.
			if(end == true)
			{
				m_bRaidAct = false;
				m_lbTime.text = NUtil.Localize("Label_Raid_End");
			}
		}
		if(m_objReady != null)
		{
			m_objReady.SetActive(ready);
		}
		if(m_objEnd != null)
		{
			m_objEnd.SetActive(end);
		}
		
		if(m_spAttack != null)
		{
			for(int i = 0; i < m_spAttack.Length; i++)
			{
				bool bAssult = true;
				// Markers below AttackCount are hidden and the rest are shown. For example, with 3
				// markers and AttackCount 1, the first is hidden and two are shown.
				if(i < m_RaidInfo.AttackCount)
					bAssult = false;
				m_spAttack[i].SetActive(bAssult);
			}
		}
		
		if(null != m_Attribute && null != m_RaidInfoData)
		{
			m_Attribute.spriteName = string.Format("elemental_{0}", m_RaidInfoData.m_Attribute.ToString());
			m_Attribute.gameObject.SetActive(true);
		}
		
		if(null != m_TxDifficult && null != m_RaidInfoData)
		{
			// The localization key is built from the difficulty enum name.
			m_TxDifficult.text = NUtil.Localize(string.Format("Label_Difficulty_{0}_Color", m_RaidInfoData.GetLevelOfDifficulty().ToString()));
		}
	}

	public void UpdateRaidState(float fTime)
	{
	}


	public void OnClick_BossSelect()
	{
		if(NRaidInfoGui.sm_Instance)
		{
			NRaidInfoGui.sm_Instance.OpenRaidDetailInfo(this);
		}

		if(NRaidBossInvenGui.sm_Instance)
		{
			NRaidBossInvenGui.sm_Instance.UpdateSelect(this);
		}
	}

	/// <summary>
	/// Returns true whenever the flag is clear, even when the object is inactive and no window
	/// starts. The rank check below returns true only when it actually starts its window.
	/// </summary>
	public bool CheckInfoReflashTime()
	{ 
		if(m_bInfoReflashTime == false)
		{
			if(this.gameObject.activeSelf)
			{
				m_bInfoReflashTime = true;
				StartCoroutine(StartRefalshTime(0));
			}
			return true;
		}
		return false;
	}

	public bool CheckRankReflashTime()
	{ 
		if(m_bRankReflashTiem == false)
		{
			if(this.gameObject.activeSelf)
			{
				m_bRankReflashTiem = true;
				StartCoroutine(StartRefalshTime(1));
				return true;
			}
		}

		return false;
	}

	public IEnumerator StartRefalshTime(int type)
	{
		yield return new WaitForSeconds(5.0f);
		
		// Type 0 reopens the info check and type 1 reopens the rank check.
		switch(type)
		{
		case 0:
			m_bInfoReflashTime = false;
			break;
		case 1:
			m_bRankReflashTiem = false;
			break;
		}
	}

	public void ShowSelect(bool show)
	{
		if(m_objSelect != null)
		{
			m_objSelect.SetActive(show);
		}
	}
}
