using UnityEngine;

/// <summary>
/// Base of a page in the event window. NEventDlg sets m_EventType when it creates the page; the
/// page redraws through UpdateGui whenever the inventory holds new info for its event.
/// </summary>
public class NEventPage : NGuiBase
{
	public NEventType	m_EventType = NEventType.None;

	[HideInInspector]
	public NetEventInfo	m_EventInfo = null;

	/// <summary>
	/// Server replies replace the event info in the inventory, so a changed reference means new
	/// data to show.
	/// </summary>
	protected virtual void Update()
	{
		if (NEventInven.sm_Instance == null || m_EventType == NEventType.None)
			return;

		NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(m_EventType);
		if (eventInfo == null || eventInfo == m_EventInfo)
			return;

		m_EventInfo = eventInfo;
		UpdateGui();
	}

	/// <summary>
	/// Pages that draw from m_EventInfo override this.
	/// </summary>
	public virtual void UpdateGui()
	{
		if (NEventInven.sm_Instance != null && m_EventType != NEventType.None)
			m_EventInfo = NEventInven.sm_Instance.GetEnableEvent(m_EventType);
	}
}
