/*
 * Abstract base for a label that counts down a remaining time, with subclasses supplying data
 * through SetTimeData, Remaind, IsAlive and DetailMessage. Update redraws the label each frame
 * while the object is active. RefreshTimeData, called from outside, reloads the data and shows or
 * hides the object to match IsAlive.
 */
using UnityEngine;
using System;

/// <summary>
/// 남은시간 표시용 GUI
/// </summary>
public abstract class NTimeViewGui : MonoBehaviour {
    /// <summary>
    /// UI
    /// </summary>
    public UILabel m_lbTimer;
    public EventDelegate m_Finish;

    /// <summary>
    /// 데이터로부터의 남은시간
    /// </summary>
    abstract protected TimeSpan Remaind { get; }
    /// <summary>
    /// 활성 여부
    /// </summary>
    abstract protected bool IsAlive { get; }
    /// <summary>
    /// 상세 정보 메세지
    /// </summary>
    abstract public string DetailMessage { get; }

    /// <summary>
    /// 핵심 데이터 셋팅
    /// </summary>
    abstract public void SetTimeData();

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        UpdateTime();
    }

    public void RefreshTimeData()
    {
        SetTimeData();

        // m_Finish fires only when the active state actually changes, in either direction, not on
        // every refresh.
        if (gameObject.activeSelf != IsAlive)
        {
            gameObject.SetActive(IsAlive);

            if (m_Finish != null)
                m_Finish.Execute();
        }
    }

    protected virtual void UpdateTime()
    {
        if (m_lbTimer == null)
            return;

        string strTime = string.Empty;
        TimeSpan remaind = Remaind;
        // TimeSpan.MinValue leaves the label empty. Other values show hours, minutes and seconds
        // padded to two digits, and whole days are dropped, so 1 day 2 h 5 min 9 s reads 02:05:09.
        if (remaind > TimeSpan.MinValue)
        {
            string strHour = remaind.Hours > 9 ? remaind.Hours.ToString() : string.Format("0{0}", remaind.Hours);
            string strMin = remaind.Minutes > 9 ? remaind.Minutes.ToString() : string.Format("0{0}", remaind.Minutes);
            string strSec = remaind.Seconds > 9 ? remaind.Seconds.ToString() : string.Format("0{0}", remaind.Seconds);
            strTime = string.Format("{0}:{1}:{2}", strHour, strMin, strSec);
        }

        m_lbTimer.text = strTime;
    }
}
