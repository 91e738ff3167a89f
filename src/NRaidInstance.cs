/// <summary>
/// Wraps one server raid record. Setting RaidData recomputes m_Time as the seconds left until its
/// end by server time. RaidInfoData looks the raid up in the static data map by RaidIdx and returns
/// null if the data is missing.
/// </summary>
public class NRaidInstance
{
	protected NetRaidInfo m_RaidDtata;
	public double m_Time;
	public bool m_bNew;

	public NetRaidInfo RaidData
	{
		get { return m_RaidDtata; }
		set
		{
			m_RaidDtata = value;
			UpdateInfo();
		}
	}

	public void UpdateInfo()
	{
		if (m_RaidDtata != null)
			m_Time = (m_RaidDtata.EndDateTime - NSession.sm_Session.GetServerTimeNow()).TotalSeconds;
	}

	public NRaidInfoData RaidInfoData()
	{
		if (m_RaidDtata == null || NDataManager.sm_Instance == null)
			return null;

		if (NDataManager.sm_Instance.DATA_RAIDINFO_MAP.ContainsKey((int)m_RaidDtata.RaidIdx))
			return NDataManager.sm_Instance.DATA_RAIDINFO_MAP[(int)m_RaidDtata.RaidIdx];

		return null;
	}
}
