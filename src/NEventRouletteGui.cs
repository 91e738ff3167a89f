using UnityEngine;

/// <summary>
/// Event page of the roulette game: each spin is decided by the server, which answers with the new event info.
/// </summary>
public class NEventRouletteGui : NEventPage
{
	public UILabel	m_TxEventTime;

	void Start()
	{
		UpdateGui();
	}

	public override void UpdateGui()
	{
		base.UpdateGui();

		if (m_TxEventTime == null)
			return;

		if (m_EventInfo == null)
		{
			m_TxEventTime.text = string.Empty;
			return;
		}

		string bhour = string.Format("{0:00}:00:00", m_EventInfo.beginHour);
		string ehour = string.Format("{0:00}:00:00", m_EventInfo.endHour);
		m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}",
			m_EventInfo.beginDate.ToString("yyyy-MM-dd"), bhour,
			m_EventInfo.endDate.ToString("yyyy-MM-dd"), ehour);
	}

	public void OnClick_Spin()
	{
		if (m_EventInfo == null || NEventInven.IsEnable(m_EventInfo) == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_EVENT_INFO"));
			return;
		}

		if (NSession.sm_Session != null)
			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_EventRoulette(this));
	}
}
