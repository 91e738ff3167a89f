using System;

/// <summary>
/// A currency that refills by itself over time (crystal, dagger, skull). The server owns the
/// count: one point comes back every AutoCharge seconds after LastUpdateTime until the count
/// reaches AutoChargeMaxCount. NUserInstance checks it once a second and, when a refill is due,
/// Request_WealthInfo asks the server (SyncData) for the count and the time of the last refill.
/// </summary>
public class WealthInfo
{
	protected WealthType m_WealthType = WealthType.None;
	protected int m_Count = 0;
	protected bool m_IsReady = false;
	protected bool m_IsLock = false;
	protected double m_AutoCharge = 0;
	protected uint m_AutoChargeMaxCount = 0;
	protected DateTime m_LastUpdateTime = DateTime.MinValue;
	protected TimeSpan m_RemainedUpdateTime = TimeSpan.Zero;

	public WealthInfo(WealthType wealthType, double autoCharge, uint autoChargeMaxCount)
	{
		m_WealthType = wealthType;
		m_AutoCharge = autoCharge;
		m_AutoChargeMaxCount = autoChargeMaxCount;
	}

	public uint Count { get { return (uint)m_Count; } }

	/// <summary>
	/// False until a count has been set, either from the server or by the game.
	/// </summary>
	public bool IsReady { get { return m_IsReady; } }

	/// <summary>
	/// True while a request for the count is on its way.
	/// </summary>
	public bool IsLock { get { return m_IsLock; } }

	/// <summary>
	/// Seconds for one point to come back.
	/// </summary>
	public double AutoCharge { get { return m_AutoCharge; } }

	/// <summary>
	/// The count up to which points come back by themselves.
	/// </summary>
	public uint AutoChargeMaxCount { get { return m_AutoChargeMaxCount; } }

	public DateTime LastUpdateTime { get { return m_LastUpdateTime; } }

	public DateTime NextUpdateTime { get { return m_LastUpdateTime.AddSeconds(m_AutoCharge); } }

	/// <summary>
	/// Time left until the next point, as of the last Update_RemainedTime; zero when full.
	/// </summary>
	public TimeSpan RemainedUpdaetTime { get { return m_RemainedUpdateTime; } }

	public void SetCount(int count)
	{
		m_Count = count;
		m_IsReady = true;
	}

	public void SetAutoChargeMaxCount(uint count)
	{
		m_AutoChargeMaxCount = count;
	}

	public void Update_RemainedTime(DateTime now)
	{
		if (m_IsReady && Count >= m_AutoChargeMaxCount)
		{
			m_RemainedUpdateTime = TimeSpan.Zero;
			return;
		}

		TimeSpan remained = NextUpdateTime - now;
		m_RemainedUpdateTime = remained > TimeSpan.Zero ? remained : TimeSpan.Zero;
	}

	/// <summary>
	/// The count needs asking for when it was never received, or when it is below the cap and the
	/// next point is due.
	/// </summary>
	public bool IsDirty(DateTime now)
	{
		if (m_IsReady == false)
			return true;
		if (Count >= m_AutoChargeMaxCount)
			return false;
		return now >= NextUpdateTime;
	}

	public void Request_WealthInfo()
	{
		if (NSession.sm_Session == null || m_IsLock)
			return;

		m_IsLock = true;
		WebPacket.SyncData sender = new WebPacket.SyncData();
		// A background refresh: no waiting popup over the screen.
		sender.IsScreenCover = false;
		sender.SendPacket.eWealthType = m_WealthType;
		sender.Send(delegate ()
		{
			WebPacket.SyncData.Response recv = sender.RecvPacket;
			SetCount(recv.SyncValue);
			m_LastUpdateTime = recv.LastUpdateTime;
			m_IsLock = false;
		},
		delegate ()
		{
			m_IsLock = false;
		});
	}
}
