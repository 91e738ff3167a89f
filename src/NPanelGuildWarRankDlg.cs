/*
 * Lists guild war rankings in a scroll view with a my-rank tab (index 0) and an overall tab.
 * Changing tab clears the inventory's cached list and requests page 0. ReqRankList requests
 * further pages and redraws at once when the request call returns false. UpdateMyGuildRankDlg
 * rebuilds rows from NGuildInven.WarRankList and shows the page and a reward badge. On the my-rank
 * tab it also scrolls the panel so the player's own guild row is in view. Two buttons open the
 * reward table, or close the contributiveness dialog and request the last war result.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPanelGuildWarRankDlg : NAddScrollViewItem
{
	public static NPanelGuildWarRankDlg sm_Instance;

    public UIToggle[] m_Toggles;
    public UILabel m_TxPage;
    public GameObject m_WarRewardNew;

    [HideInInspector]
    public int m_SelectIndex = 0;

    bool m_MyRankDirty = true;
    bool m_RankDirty = true;

    bool isMyRank
    {
        get
        {
            return (m_SelectIndex == 0);
        }
    }

    protected void Awake ()
	{
		sm_Instance = this;
	}

	protected override void Start ()
	{
		base.Start ();

        ChangeRankTab(0);
    }

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		sm_Instance = null;
	}

	public void OnClick_SelectRank( int index )
    {
        ChangeRankTab(index);
    }

    public void ChangeRankTab( int index )
    {
        m_SelectIndex = index;
        if (NGuildInven.sm_Instance != null)
        {
            NGuildInven.sm_Instance.ClearWarRankList();

            // Requests page 0 with this tab's my-rank flag. The cached list is emptied just above,
            // so the new tab does not start from the previous tab's rows.
            NGuildInven.sm_Instance.Request_GuildWarRankList(0, isMyRank, true);
        }
    }

    public void ReqRankList(int add_index)
    {
        if (NGuildInven.sm_Instance != null)
        {
            // Paging always passes false for the my-rank flag, whichever tab is shown. A false
            // return leads straight to a redraw of the cached list.
            if (!NGuildInven.sm_Instance.Request_GuildWarRankList(add_index, false, true))
            {
                UpdateMyGuildRankDlg();
            }
        }
    }

    public void UpdateMyGuildRankDlg()
	{
        // Hides the rows from the previous draw before adding rows for the current list.
        UnActiveChild();
        // Re-asserts the tab toggle for m_SelectIndex; an index beyond the array is ignored.
        if (m_Toggles != null && m_SelectIndex < m_Toggles.Length && m_Toggles[m_SelectIndex] != null)
        {
            m_Toggles[m_SelectIndex].value = true;
        }

        if (NGuildInven.sm_Instance == null)
            return;

        List<NetGuildInfo> rankInfos = NGuildInven.sm_Instance.WarRankList;

        if (rankInfos == null)
            return;

        for (int i = 0; i < rankInfos.Count; i++)
        {
            NetGuildInfo rankInfo = rankInfos[i];
            if (rankInfo == null) continue;

            GameObject go = AddItemSelf();
            if (go == null) continue;

			NGuildRankObjGui rankInfoObj = go.GetComponent<NGuildRankObjGui>();
            if (rankInfoObj != null)
            {
                rankInfoObj.m_GuildInfo = rankInfo;

                rankInfoObj.UpdateGuildSRObjGui();
            }
        }

        ResetPosition();

        // Runs after ResetPosition, so the scroll to the player's own row is the last position
        // change.
        UpdateCOC();

        if (m_TxPage != null)
        {
            string pageStr = string.Empty;

            if (NGuildInven.sm_Instance != null)
            {
                pageStr = string.Format("{0}", NGuildInven.sm_Instance.GetWarRankPage);
            }

            m_TxPage.text = pageStr;
        }

        if (m_WarRewardNew)
        {
            bool rewardIndex = false;
            if (NGuildInven.sm_Instance != null)
            {
                // The badge shows when m_GuildWarRewardIndex is positive. The reward table dialog
                // uses the same test, for masters, before enabling its reward button.
                rewardIndex = NGuildInven.sm_Instance.m_GuildWarRewardIndex > 0;
            }

            m_WarRewardNew.SetActive(rewardIndex);
        }
    }

    /// <summary>
    /// Acts only on the my-rank tab with an existing guild. It matches active grid children by
    /// guild_seq against the player's guild and moves nothing when no row matches.
    /// </summary>
    protected void UpdateCOC()
    {
        if (isMyRank == false || NGuildInven.sm_Instance == null || mGrid == null || mScrollView == null)
            return;

        if (NGuildInven.sm_Instance.ExistGuild == false)
            return;

        GameObject myObj = null;
        for (int i = 0; i < mGrid.transform.childCount; i++)
        {
            GameObject childObj = mGrid.transform.GetChild(i).gameObject;
            NGuildRankObjGui rankObj = null;
            if (childObj != null && childObj.activeSelf == true)
            {
                rankObj = childObj.GetComponent<NGuildRankObjGui>();
            }
            if (rankObj == null) continue;

            if (rankObj.m_GuildInfo.guild_seq == NGuildInven.sm_Instance.GuildSeq)
            {
                myObj = childObj;
                break;
            }
        }

        if (myObj == null)
            return;

        if (mScrollView.panel != null)
        {
            // Moving the panel by the negated row position brings the row to the panel origin. For
            // example, a row at local y -200 gives a target y of 200.
            Vector3 constrain = (Vector3)(-mScrollView.panel.cachedTransform.InverseTransformPoint(myObj.transform.position));

            // Any axis the scroll view cannot move on keeps its current position.
            if (!mScrollView.canMoveHorizontally)
                constrain.x = mScrollView.panel.cachedTransform.localPosition.x;
            if (!mScrollView.canMoveVertically)
                constrain.y = mScrollView.panel.cachedTransform.localPosition.y;

            Vector3 oriPos = mScrollView.panel.cachedTransform.localPosition;
            mScrollView.panel.cachedTransform.localPosition = constrain;

            Vector3 delta = constrain - oriPos;

            // The clip offset shifts by the opposite delta, so the clipped area stays over the
            // same screen region while the content moves. With a delta y of 200, the clip offset y
            // drops by 200.
            Vector2 co = mScrollView.panel.clipOffset;

            co.x -= delta.x;
            co.y -= delta.y;
            mScrollView.panel.clipOffset = co;

            // Pulls the content back inside the scroll bounds on the movable axes, so a row near
            // either end may stop short of the origin.
            mScrollView.RestrictWithinBounds(true, mScrollView.canMoveHorizontally, mScrollView.canMoveVertically);
        }
    }

    public void OnClick_RankReward()
    {
        // Pushes the reward table only when no instance is registered, which keeps repeated clicks
        // from stacking copies.
        if (NPanelGuildWarRewardTableDlg.sm_Instance == null)
        {
            if (NGuildManager.sm_Instance != null)
            {
                NGuildManager.sm_Instance.PushDialog("bundle/gui/guild/NPanelGuildWarRewardTableDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }
        }
    }
    
	public void OnClick_LastWarResult()
	{
		if (NPanelGuildWarContributivenessRankDlg.sm_Instance != null)
		{
			NPanelGuildWarContributivenessRankDlg.sm_Instance.OnClick_Close();
		}

		if (NGuildInven.sm_Instance != null)
		{
			NGuildInven.sm_Instance.Request_GuildWarResult (false);
		}
	}
}
