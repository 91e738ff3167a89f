using UnityEngine;

/// <summary>
/// Coin dozer event page: the event's period, and the shortcut into the coin dozer where the
/// event's coins are played.
/// </summary>
public class NEventCoinDozerGui : NEventPage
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

	public void OnClick_Shotcut()
	{
		if (m_EventInfo == null || NEventInven.IsEnable(m_EventInfo) == false)
		{
			NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_EVENT_INFO"));
			return;
		}

		if (NSession.sm_Session && NManagerBase.sm_BaseInstance)
		{
			NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_CoinDozer;
			NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
		// The event dialog closes as the coin dozer opens.
		if (NEventDlg.sm_Instance != null)
			NEventDlg.sm_Instance.OnClick_Close();
	}
}
