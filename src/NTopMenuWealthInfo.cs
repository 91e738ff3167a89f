using System;
using UnityEngine;

/// <summary>
/// One wealth of the top menu: its amount and, for wealth that refills by itself (crystal,
/// dagger, skull ...), the count against the refill cap and the time to the next point.
/// </summary>
public class NTopMenuWealthInfo : MonoBehaviour
{
	public WealthType m_WealthType = WealthType.None;
	public UILabel m_TxCount = null;
	public UILabel m_TxTime = null;	// 다음 충전까지 남은 시간

	protected float m_ProcTime = 0f;

	/// <summary>
	/// When set, the widget refreshes its refill time every second by itself.
	/// </summary>
	public bool UseTimeUpdate { get; set; }

	void Update()
	{
		if (UseTimeUpdate == false)
			return;

		m_ProcTime += Time.unscaledDeltaTime;
		if (m_ProcTime < 1.0f)
			return;

		m_ProcTime = 0f;
		UpdateWealtInfo();
	}

	public void UpdateGui(string count)
	{
		if (m_TxCount != null)
			m_TxCount.text = count;
	}

	/// <summary>
	/// Reads the refilling wealth from the user: "count/cap" and the time left (empty when full).
	/// Wealth that does not refill keeps the amount set by UpdateGui.
	/// </summary>
	public void UpdateWealtInfo()
	{
		if (NUserInstance.sm_Instance == null)
			return;

		WealthInfo info = NUserInstance.sm_Instance.GetWealthInfo(m_WealthType);
		if (info == null || info.IsReady == false)
			return;

		UpdateGui(string.Format("{0}/{1}", info.Count, info.AutoChargeMaxCount));

		if (m_TxTime != null)
		{
			TimeSpan remain = info.RemainedUpdaetTime;
			m_TxTime.text = remain.TotalSeconds > 0 ? NUtil.GetTimeString(remain) : string.Empty;
		}
	}
}
