using System;

/// <summary>
/// One sender of system mail: its name NS key and portrait sprite.
/// </summary>
[Serializable]
public class NPostSenderData
{
	public int m_SenderIndex;
	public string m_SenderNs;
	public string m_SenderSpriteName;

	/// <summary>
	/// The localized sender name; the raw key when it has no translation.
	/// </summary>
	public string GetSenderNs()
	{
		string name = NUtil.Localize(m_SenderNs);
		return string.IsNullOrEmpty(name) ? m_SenderNs : name;
	}
}
