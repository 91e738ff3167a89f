/*
 * Shows the seven-day attendance event page. It copies the user's attendance progress into a local
 * record and looks up the matching attendance table. From the two it fills the labels, the per-day
 * reward objects and a highlight effect. Start runs UpdateNetAttendenceInfo before RefreshGui so
 * that UpdateGui has data; if either record is missing, UpdateGui draws nothing. Each frame
 * AttendenceCheck may start a server attendance request through the session and raise
 * WaitForServer. RecvReward lowers that flag, marks the object whose step index equals the current
 * day as cleared, and plays the clear sound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NEventAttendanceGui : NEventPage 
{
	public NAttendanceObject[]	m_attendanceObject		= null;
	public UILabel              m_RemaindDayMonth       = null;
    public UILabel              m_RemaindDayWeek        = null;
	public UILabel				m_AttendType			= null;
	public UILabel				m_AttendanceSubject		= null;
	public UILabel				m_ClearAllRewardDesc	= null;
	public UILabel				m_RewardDayDesc			= null;
	public UILabel				m_RemaindTime			= null;
	public Transform			m_NextRewardEffect		= null;
	public AudioClip			m_ClearAudio			= null;

	/// <summary>
	/// Local copy of the server attendance progress. UpdateNetAttendenceInfo creates it once and
	/// then overwrites its fields in place, so the same instance is kept for the page's lifetime.
	/// </summary>
	private NetAttendenceInfo	_net					= null;
	/// <summary>
	/// Attendance table for _net.AttendenceIndex; its m_Step count is used as the total number of
	/// days.
	/// </summary>
	private NAttendanceData		_data					= null;

	/// <summary>
	/// Server time of the last attendance request; MinValue means none has been sent yet.
	/// </summary>
	private DateTime		    m_LastTime				= DateTime.MinValue;
	/// <summary>
	/// True while a request started by AttendenceCheck awaits RecvReward, which stops a second
	/// request from starting in the meantime.
	/// </summary>
	protected bool				m_WaitForServer			= false;
	public	bool				WaitForServer
	{
		get { return m_WaitForServer; }
		set { m_WaitForServer = value; }
	}

    void Start()
    {
        UpdateNetAttendenceInfo();
        RefreshGui();
    }
	
    protected override void Update()
    {
        base.Update();

        AttendenceCheck();
    }

    public void RefreshGui()
    {
		UpdateGui();
		RefreshChild();
	}

	public override void UpdateGui()
	{
		if (_net == null || _data == null) return;

		// Days left until every step is done; for example, 28 steps and Day 10 give 18. The result
		// is clamped to 0 when Day has run past the count.
		int remaindDay = _data.m_Step.Count - _net.Day;
		if (remaindDay < 0) remaindDay = 0;

		// [월간일퀘] 7의 배수. [주간일퀘] 7까지
		if (remaindDay == 0)
		{
            if (m_RemaindDayMonth != null)
                m_RemaindDayMonth.text = NUtil.Localize("Label_Attendance_Regularly_Congratulations");
			
            if (m_RemaindDayWeek != null)
                m_RemaindDayWeek.text = string.Empty;
        }
		else
		{
            if (m_RemaindDayMonth != null)
                m_RemaindDayMonth.text = string.Format("{0} [FF8200]{1}{2}", NUtil.Localize("Label_Attendance_Regularly"), remaindDay, NUtil.Localize("Time_Label_Day"));

            // Days left on the current page are the page count minus Day modulo the page count.
            // With a page count of 7 and Day 10 this is 7 - 3 = 4. When Day is an exact multiple,
            // the result is the full page count rather than 0.
            if (m_RemaindDayWeek != null)
                m_RemaindDayWeek.text = string.Format("{0} [FF8200]{1}{2}", NUtil.Localize("Label_Attendance_Regularly"), NConstants.ATTENDANCE_PAGE_COUNT - (_net.Day % NConstants.ATTENDANCE_PAGE_COUNT), NUtil.Localize("Time_Label_Day"));
        }

		if (m_AttendType != null)
		{
			m_AttendType.text = NUtil.Localize("Label_Attendance_Event");
		}

		if (_data == null) return;

		if (m_AttendanceSubject != null)
		{
			m_AttendanceSubject.text = NUtil.Localize(_data.m_NameNs);
		}

		if (m_ClearAllRewardDesc != null)
		{
			NAttendanceData.NAttendanceStepData stepData = null;

			// Steps are looked up by a one-based UInt16 key, so the final step's key equals the
			// step count. If no step has that key, stepData stays null and the text falls back to
			// the placeholder.
			int lastIndex = _data.m_Step.Count;
			if( _data.m_Step.ContainsKey((UInt16)lastIndex) ) stepData = _data.m_Step[(UInt16)lastIndex];

			string rewardEntireClearEventName = string.Empty;
			if (stepData != null && stepData.m_RewardData != null)
			{
				// Only the first reward of the last step names the full-clear reward. An item uses
				// its item name; otherwise the currency kind picks a localized name followed by
				// "x" and the count, so 500 gold becomes "<gold name> x500".
				NRewardData.NRewardBase rewardData = stepData.m_RewardData.m_Rewards[0];
				var itemData = rewardData.GetItems();

				if (itemData != null)
				{
					rewardEntireClearEventName = itemData[0].GetItemNameNS();
				}
				else
				{
					switch (rewardData.Reposit)
					{
						// Goods rewards, and any kind not listed, leave the name empty and so fall
						// through to the placeholder below.
						case NRewardReposit.GoodsInven  : break;
						case NRewardReposit.GoldInven   : rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Gold"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.RubyInven   : rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Ruby"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.FlagInven   : rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Flag"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.CrystalInven: rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Cristal"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.DiamondInven  : rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Dia"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.HonorInven  : rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Honor"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.ScalesInven		: rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_DragonScales"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.SealInven		: rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Guild_Seal"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
						case NRewardReposit.TrophyInven		: rewardEntireClearEventName = string.Format("{0} x{1}", NUtil.Localize("Item_NS_Trophy"), rewardData.GetCount(NRewardData.NRewardBase.CountType.None));
							break;
					}
				}
			}
			if (string.IsNullOrEmpty(rewardEntireClearEventName))
			{
				rewardEntireClearEventName = "unkown";
			}

			// {0}일 출석으로 {1} 완전획득!
			string format = NUtil.Localize("Attendance_Clear_AllReward_Day");
			// If the localized format is missing, only the reward name is shown; otherwise the
			// format receives the step count and the name.
			m_ClearAllRewardDesc.text = string.IsNullOrEmpty(format) ? rewardEntireClearEventName : string.Format(format, lastIndex, rewardEntireClearEventName);
		}

		if ( m_RewardDayDesc != null )
		{
			// {0}일 출석 보상 우편 지급.
			string msg = _net.Day.ToString();
			string format = NUtil.Localize("Message_Attendance_DayReward_SendPost");
			m_RewardDayDesc.text = string.IsNullOrEmpty(format) ? msg : string.Format(format, msg);
		}

		// Effect
		if (m_NextRewardEffect != null)
		{
			// This is the slot on the current page for today's reward: Day 8 with a page count of
			// 7 gives index 0. Day 0 gives -1, because the C# remainder keeps the sign, and the
			// bounds check below rejects it, leaving the effect where it was.
			int pageArrayIndex = (_net.Day - 1) % NConstants.ATTENDANCE_PAGE_COUNT;

			if( m_attendanceObject != null && pageArrayIndex >= 0 && pageArrayIndex < m_attendanceObject.Length && m_attendanceObject[pageArrayIndex] != null)
			{
				// Reparenting and zeroing the local position centers the effect on that slot.
				m_NextRewardEffect.parent = m_attendanceObject[pageArrayIndex].transform;
				m_NextRewardEffect.localPosition = Vector3.zero;
				m_NextRewardEffect.gameObject.SetActive(true);
			}
		}

		// event possible time
		if (m_RemaindTime != null)
		{
			string time = string.Empty;
			if (NEventInven.sm_Instance != null)
			{
				NetEventInfo findNetInfo = null;
				List<NetEventInfo> enableList = NEventInven.sm_Instance.GetEnableEventListByType();
				if (enableList != null)
				{
					// The first enabled event of type Attendence supplies the period; if there is
					// none, the label is set to empty.
					findNetInfo = enableList.Find(s => s.eventType == NEventType.Attendence);
				}

				if (findNetInfo != null)
				{
					// Hours are added to the dates, but only the date part is printed.
					DateTime beginDate = findNetInfo.beginDate.Date.AddHours(findNetInfo.beginHour);
					DateTime endDate = findNetInfo.endDate.Date.AddHours(findNetInfo.endHour);
					string beginString = beginDate.ToString("yyyy-MM-dd");
					string endString = endDate.ToString("yyyy-MM-dd");
					time = string.Format(NUtil.Localize("Event_Period"), beginString, endString);
				}
			}
			m_RemaindTime.text = time;
		}
	}

	public void RefreshChild()
	{
		if (m_attendanceObject == null) return;

		// 출석부 우편물..
		for( int i = 0; i < m_attendanceObject.Length; i++ )
		{
			if (m_attendanceObject[i] == null) continue;

			// Step indexes are the array position plus 1. RecvReward relies on this when it looks
			// an object up by _net.Day.
			m_attendanceObject[i].m_StepIndex = i + 1;
			m_attendanceObject[i].UpdateGui(NAttendanceData.NAttendanceType.Day7Event);
		}
	}

    public void UpdateNetAttendenceInfo()
    {
        if (_net == null)
        {
            _net = new NetAttendenceInfo();
        }

        // 일퀘 정보를 예전 정보로 재구성
        if (NUserInstance.sm_Instance != null)
        {
            NUserInstance.AttendenceInstance attendence = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Day7Event);
            NetAttendenceInfo newAttendence = attendence != null ? attendence.net : null;
            if ( newAttendence != null )
            {
				// Fields are copied into the existing _net rather than replacing it. If no
				// attendance instance is found, _net keeps its previous values, which are the
				// defaults on the first call.
				_net.AttendenceIndex = newAttendence.AttendenceIndex;
				_net.Attendence = newAttendence.Attendence;
				_net.Day = newAttendence.Day;
				_net.TodayRewarded = newAttendence.TodayRewarded;
			}
        }

        if (NDataManager.sm_Instance != null)
        {
            // This lookup uses the AttendenceIndex just copied, so it must come after the copy.
            _data = NDataManager.sm_Instance.FindAttendanceDataMap(_net.AttendenceIndex);
        }

        // 보정
        byte totalDay = 0;
        // Day is clamped to the step count so that UpdateGui's remaining-day and index math stay
        // in range. With no table, totalDay is 0 and Day is forced to 0. Convert.ToByte throws an
        // OverflowException if the step count exceeds 255.
        if (_data != null) totalDay = Convert.ToByte(_data.m_Step.Count);
        if (_net.Day > totalDay) _net.Day = totalDay;
    }

    protected void AttendenceCheck()
    {
        if (NUserInstance.sm_Instance == null)
            return;

        // No check is made while a tutorial is playing.
        if (NTutorialManagerGui.sm_Instance != null 
			&& NTutorialManagerGui.sm_Instance.IsTutoPlaying() == true)
        {
            return;
        }

        NUserInstance.AttendenceInstance attendence = NUserInstance.sm_Instance.FindAttendence(NAttendanceData.NAttendanceType.Day7Event);
        // Nothing is sent unless the attendance instance reports that a check is needed.
        if (attendence == null || attendence.net == null || attendence.NeedAttendenceCheck() == false)
            return;

        bool bCheckTime = true;
        // Uses server time when a session exists, and local time otherwise.
        DateTime now = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow () : DateTime.Now;

        if (m_LastTime > DateTime.MinValue)
        {
            double totalSecond = (now - m_LastTime).TotalSeconds;
            if (totalSecond > NConstants.SERVER_SYNC_WAIT_TIME)
            {
                bCheckTime = true;
            }
        }

        if (bCheckTime == false)
            return;

        m_LastTime = now;

        // Only one request runs at a time: WaitForServer is set before the coroutine starts and is
        // cleared only by RecvReward or the property setter.
        if (m_WaitForServer == false && NSession.sm_Session != null)
        {
			m_WaitForServer = true;
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_AttendenceCheck(attendence.net.AttendenceIndex));
        }
    }

    public void RecvReward()
    {
		// The flag is cleared first so that checks can resume even if no matching object is found
		// below.
		m_WaitForServer = false;
		if (m_attendanceObject == null || _net == null ) return;

		// Matches the step index set by RefreshChild, so the object at array position Day - 1 is
		// the one marked.
		NAttendanceObject attendeceObject = Array.Find(m_attendanceObject, s => s.m_StepIndex == _net.Day);
		if( attendeceObject == null ) return;

		attendeceObject.SetClear();

		if (m_ClearAudio != null && NAudioManager.sm_Instance != null)
		{
			NAudioManager.sm_Instance.Play(m_ClearAudio, Vector3.zero, this.name, NAudioManager.AudioKind.oneshot);
		}
	}
}
