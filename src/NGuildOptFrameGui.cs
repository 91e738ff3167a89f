/*
 * Holds a grid and prefab references for guild option rows; only the grid-clearing helper has a
 * body.
 */
using UnityEngine;

public class NGuildOptFrameGui : MonoBehaviour
{
	public UIGrid m_GuildOptGrid;

	public GameObject m_GuildRequestRecieveObjGuiPrefab;
	public GameObject m_NoneGuildMasterNotify;

	// Use this for initialization
	void Start()
	{
		
	}

	private void ClearGuildOptGrid()
	{
		if (m_GuildOptGrid == null)
			return;

		for (int i = 0; i < m_GuildOptGrid.transform.childCount; ++i)
			Destroy(m_GuildOptGrid.transform.GetChild(i).gameObject);

		// Destroy takes effect at frame end, so the children are detached to empty the grid
		// immediately.
		m_GuildOptGrid.transform.DetachChildren();
	}
	
	public void UpdateGuildOptFrameGui()
	{
		
	}
}
