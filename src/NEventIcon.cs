/// <summary>
/// Tab icon sprite of one event type in the event window.
/// </summary>
[System.Serializable]
public class NEventIcon
{
	public NEventType	m_EventType = NEventType.None;
	public string		m_SpriteName = string.Empty;
}
