/*
 * Holds a static handle to the live hero deck panel and empties its grid, destroying every child,
 * whenever the list is updated.
 */
using UnityEngine;

public class NGuildLeaderHeroDeckList : NGuiBase
{
	public static NGuildLeaderHeroDeckList sm_Instance;

	public UIGrid m_LeaderHeroDeckGrid;
	public GameObject m_CardInstPreFab;

	void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnDestroy()
	{
		sm_Instance = null;
	}

	void ClearLeaderHeroDeckGrid()
	{
		if (m_LeaderHeroDeckGrid == null)
			return;

		// Destroy is deferred to the end of the frame, so childCount stays fixed during this loop;
		// DetachChildren then empties the grid at once.
		for ( int i = 0; i < m_LeaderHeroDeckGrid.transform.childCount; ++i)
		{
			Destroy( m_LeaderHeroDeckGrid.transform.GetChild(i).gameObject);
		}

		m_LeaderHeroDeckGrid.transform.DetachChildren();
	}

	public void UpdateGuildLeaderHeroDeckList()
	{
		ClearLeaderHeroDeckGrid();

		if (m_LeaderHeroDeckGrid == null)
			return;

		if (m_CardInstPreFab == null)
			return;
	}
}
