using UnityEngine;

/// <summary>
/// Marker over a hero that can be picked in tactical mode; tapping it picks the hero.
/// </summary>
public class NTacticalSelectGui : NGuiAttachment
{
	public GameObject m_IndicateObj = null;

	protected NPlayer m_Player = null;
	public NPlayer Player { get { return m_Player; } }

	public void InitTacticalSelectGui(GameObject deckObj)
	{
		m_AttachObj = deckObj;
		m_Player = (deckObj != null) ? deckObj.GetComponent<NPlayer>() : null;

		RefreshNode();
		ShowIndicate(true);
	}

	public void ShowIndicate(bool show)
	{
		if (m_IndicateObj != null && m_IndicateObj.activeSelf != show)
			m_IndicateObj.SetActive(show);
	}

	public void OnClick_Select()
	{
		if (NTacticalSystemGui.sm_Instance != null && m_Player != null)
			NTacticalSystemGui.sm_Instance.OpenTacticalModeForPlayer(m_Player);
	}

	public void CloseTacticalSelect()
	{
		Destroy(gameObject);
	}
}
