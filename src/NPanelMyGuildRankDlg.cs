/*
 * Shows a guild ranking list in a scroll view with tab buttons, where tab 0 is the own-guild
 * ranking and any other index is the general ranking. Changing tab clears the rank list held by
 * NGuildInven and requests index 0 again, with the own-rank flag set only on tab 0.
 * UpdateMyGuildRankDlg rebuilds one scroll item per entry of NGuildInven.RankList and writes the
 * page number. On tab 0 it also scrolls the panel so the row of the player's guild is in view.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPanelMyGuildRankDlg : NAddScrollViewItem
{
	/// <summary>
	/// Static handle to the live dialog, set in Awake and cleared in OnDestroy.
	/// </summary>
	public static NPanelMyGuildRankDlg sm_Instance = null;

	public UIToggle[] m_Toggles = null;
	public UILabel m_TxPage = null;

	[HideInInspector]
	public int m_SelectIndex = 0;
	private bool m_MyRankDirty = true;
	private bool m_RankDirty = true;
	/// <summary>
	/// Tab 0 is the only tab that passes true as the own-rank flag and the only one where UpdateCOC
	/// scrolls to the player's guild.
	/// </summary>
	private bool isMyRank
	{
		get
		{
            return (m_SelectIndex == 0);
		}
	}
	protected void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		ChangeRankTab(0);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sm_Instance = null;
	}

	public void OnClick_SelectRank(int index)
	{
		ChangeRankTab(index);
	}

	public void ChangeRankTab(int index)
	{
		m_SelectIndex = index;

		if (NGuildInven.sm_Instance != null)
		{
			// Rows from the previous tab are cleared before the new tab's first request is made.
			NGuildInven.sm_Instance.ClearRankList();
			NGuildInven.sm_Instance.Request_GuildRankList(0, isMyRank, true);
		}
	}
	public void ReqRankList(int add_index)
	{
		if (NGuildInven.sm_Instance != null)
		{
			// Follow-up pages always pass false for the own-rank flag. When the call returns
			// false, the list is redrawn right away from what is already held.
			if (NGuildInven.sm_Instance.Request_GuildRankList(add_index, false, true) == false)
			{
				UpdateMyGuildRankDlg();
			}
		}
	}

	public void UpdateMyGuildRankDlg()
	{
		UnActiveChild();

		// m_SelectIndex comes straight from the click handler, so it is bounds-checked before the
		// toggle is set.
		if (m_Toggles != null && m_SelectIndex < m_Toggles.Length && m_Toggles[m_SelectIndex] != null)
		{
			m_Toggles[m_SelectIndex].value = true;
		}

		if (NGuildInven.sm_Instance == null)
			return;

		List<NetGuildInfo> rankList = NGuildInven.sm_Instance.RankList;
		if (rankList == null)
			return;
		for (int i = 0; i < rankList.Count; i++)
		{
			NetGuildInfo guildInfo = rankList[i];
			// Null entries are skipped before an item is taken, so they leave no empty row.
			if (guildInfo == null)
				continue;
			
			GameObject obj = AddItemSelf();
			
			if (obj == null)
				continue;

			NGuildRankObjGui ggo = obj.GetComponent<NGuildRankObjGui>();
			if (ggo != null)
			{
				ggo.m_GuildInfo = guildInfo;
				ggo.UpdateGuildSRObjGui();
			}
		}

		// The layout is reset first, so UpdateCOC measures the own row from the reset scroll
		// position.
		ResetPosition();
		UpdateCOC();
		
		if (m_TxPage != null)
		{
			// The label is left empty when the guild inventory is gone.
			string pageTxt = string.Empty;
			if (NGuildInven.sm_Instance != null)
			{
				pageTxt = string.Format("{0}", NGuildInven.sm_Instance.GetRankPage);
			}
			m_TxPage.text = pageTxt;
		}
	}

	protected void UpdateCOC()
	{
		if (!isMyRank)
			return;
		if (NGuildInven.sm_Instance == null || mGrid == null || mScrollView == null)
			return;
		if (NGuildInven.sm_Instance.ExistGuild == false)
			return;

		GameObject coc_obj = null;
		// Uses the first active child whose guild_seq matches the player's GuildSeq. Inactive
		// leftover items are ignored.
		for (int i = 0; i < mGrid.transform.childCount; ++i)
		{
			GameObject child_obj = mGrid.transform.GetChild(i).gameObject;

			NGuildRankObjGui ggo = null;
			if (child_obj != null &&
				child_obj.activeSelf == true)
			{
				ggo = child_obj.GetComponent<NGuildRankObjGui>();
			}
			if (ggo == null)
				continue;

			if (ggo.m_GuildInfo.guild_seq != NGuildInven.sm_Instance.GuildSeq)
				continue;

			coc_obj = child_obj;
			break;
		}

		if (coc_obj == null)
			return;

		if (mScrollView.panel != null)
		{
			// Negating the row's panel-local position gives the panel offset that puts the row at
			// the panel origin. An axis the view cannot scroll keeps its current value.
			Vector3 vTarget = -mScrollView.panel.cachedTransform.InverseTransformPoint(coc_obj.transform.position);

			if (!mScrollView.canMoveHorizontally)
				vTarget.x = mScrollView.panel.cachedTransform.localPosition.x;
			if (!mScrollView.canMoveVertically)
				vTarget.y = mScrollView.panel.cachedTransform.localPosition.y;
			Vector3 b = mScrollView.panel.cachedTransform.localPosition;
			mScrollView.panel.cachedTransform.localPosition = vTarget;

			// The clip offset moves opposite to the panel by the same delta, so the visible region
			// stays in place on screen. For example, a panel move of +120 in y lowers clipOffset.y
			// by 120.
			Vector3 v = vTarget - b;
			Vector2 c = mScrollView.panel.clipOffset;
			c.x -= v.x;
			c.y -= v.y;

			mScrollView.panel.clipOffset = c;


			// Pulls the content back inside its bounds when the own row is too close to an end to
			// sit at the origin.
			mScrollView.RestrictWithinBounds(true, mScrollView.canMoveHorizontally, mScrollView.canMoveVertically);
		}
	}
}
