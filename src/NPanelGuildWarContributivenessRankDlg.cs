/*
 * Lists guild war contribution rankings in a scroll view, with the player's own entry in a
 * separate row and a placeholder shown when the list is empty. UpdateGui first hides the old rows.
 * It returns early when the guild inventory reports that it sent a request for the rankings, so
 * only a call that needs no request fills the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPanelGuildWarContributivenessRankDlg : NAddScrollViewItem
{
	public static NPanelGuildWarContributivenessRankDlg	sm_Instance;




	public NGuildWarContributivenessRankObj		m_MyRank;
	public GameObject							m_NoneRank;





	#region Monobehaviour methods
	
	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateGui();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		sm_Instance = null;
	}
	#endregion //Monobehaviour methods






	#region WarContributivenessRank
	public void UpdateGui()
	{
		UnActiveChild();

		if (NGuildInven.sm_Instance == null)
			return;

		// On this early return, the rows stay hidden and neither the own-rank row nor the
		// placeholder is touched.
		if (NGuildInven.sm_Instance.Request_GuildWarContributivenessRank() == true)
		{
			return;
		}
	
		
		if(m_MyRank != null)
		{
			m_MyRank._Net = NGuildInven.sm_Instance.MyContributivenessRank;
			m_MyRank.UpdateGui();
		}
		
		List<NetGuildWarRankInfo> items = NGuildInven.sm_Instance.ContributivenessRank;
		if (items != null)
		{
			if (items.Count > 1)
			{
				// Sorts the shared list in place by ascending rank, so rank 1 ends up at the top.
				items.Sort((NetGuildWarRankInfo s1, NetGuildWarRankInfo s2) =>
				{
					if (s1.rank > s2.rank)
						return 1;	

					if (s1.rank < s2.rank)
						return -1;

					return 0;
				});  
			}

						
			for (int i=0; i < items.Count; ++i)
			{
				NetGuildWarRankInfo itemInst = items[i];
				if (itemInst == null)	continue;
				
				GameObject newGo = AddItemSelf();
				if (newGo == null)	continue;
				
				NGuildWarContributivenessRankObj itemUp = newGo.GetComponent<NGuildWarContributivenessRankObj>();
				if (itemUp != null)
				{
					itemUp._Net = itemInst;
					itemUp.UpdateGui();
				}
			}

			ResetPosition();
		}

	
		if( m_NoneRank != null )
		{
			// Also shown when the list is null, since then no rows were added.
			m_NoneRank.SetActive(items == null || items.Count <= 0);
		}

	}
	#endregion //WarContributivenessRank
}
