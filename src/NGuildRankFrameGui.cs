/*
 * Shows one page of guild rankings. Start and ReqRankList ask NGuildInven for a page. Only a false
 * return from Request_GuildRankList makes them rebuild the list at once from the cached RankList.
 * Rows are filled through NGuildRankObjGui, and the page label is written at the end of every
 * rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGuildRankFrameGui : NAddScrollViewItem
{
	public static NGuildRankFrameGui sm_Instance = null;
	public UILabel m_TxPage;

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		if (NGuildInven.sm_Instance != null)
		{
			if (false == NGuildInven.sm_Instance.Request_GuildRankList(0, false, false))
				UpdateGuildRankFrameGui();
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	/// <summary>
	/// Waits until the end of the current frame before rebuilding.
	/// </summary>
	public IEnumerator UpdateGuildRankFrameGuiCo()
	{
		yield return new WaitForEndOfFrame();
		UpdateGuildRankFrameGui();
		yield return null;
	}

	/// <summary>
	/// Passes add_index as the first request argument, where Start passes 0, with the last flag
	/// true where Start passes false.
	/// </summary>
	public void ReqRankList(int add_index)
	{
		if (NGuildInven.sm_Instance != null)
		{
			if (false == NGuildInven.sm_Instance.Request_GuildRankList(add_index, false, true))
				UpdateGuildRankFrameGui();
		}
	}

	public void UpdateGuildRankFrameGui()
	{
		// Rows are hidden before the null check, so with no guild inventory the list ends up
		// empty.
		UnActiveChild();

		if (NGuildInven.sm_Instance == null)
			return;
		
		List<NetGuildInfo> guildList = NGuildInven.sm_Instance.RankList;
		if (guildList != null)
		{
			for (int i = 0; i < guildList.Count; ++i)
			{
				NetGuildInfo info = guildList[i];
				if (info == null)
					continue;
				
				GameObject obj = AddItemSelf();
				
				if (obj == null)
					continue;
				
				NGuildRankObjGui dlg = obj.GetComponent<NGuildRankObjGui>();
				if (dlg != null)
				{
					// Anchors the row to the scroll view's width, resolves it once, then clears
					// the anchors.
					UIRect rect = dlg.GetComponent<UIRect>();
					rect.leftAnchor.target = mScrollView.transform;
					rect.rightAnchor.target = mScrollView.transform;
					
					rect.ResetAnchors();
					rect.UpdateAnchors();
					rect.SetAnchor((Transform)null);

					dlg.m_GuildInfo = info;
					dlg.UpdateGuildSRObjGui();
				}
			}
		}

		ResetPosition();

		if (m_TxPage != null)
		{
			string page = string.Empty;
			if (NGuildInven.sm_Instance != null)
			{
				// The page label shows GetRankPage, or stays empty without a guild inventory.
				page = string.Format("{0}", NGuildInven.sm_Instance.GetRankPage);
			}
			m_TxPage.text = page;
		}
	}
}
