/*
 * Fills a scroll view with raid ranking rows, highest damage first. It shows the notice label only
 * when the list is empty, and sizes each row to the scroll view's width through temporary anchors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NRaidRankGui : NAddScrollViewItem
{
    public static NRaidRankGui sm_Instance;

    public UILabel m_lbNotice;

    public void Awake()
    {
        NRaidRankGui.sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        NRaidRankGui.sm_Instance = null;
    }

    public void InitRaidRankList(List<RaidRankingInfo> rankList)
    {
        if (null == rankList)
        {
            return;
        }

        // Sorts the caller's list in place.
        rankList.Sort(new Comparison<RaidRankingInfo>(this.ComparerHightScore));

        if (m_lbNotice)
        {
            if (rankList != null && rankList.Count > 0)
            {
                m_lbNotice.gameObject.SetActive(false);
            }
            else
            {
                m_lbNotice.gameObject.SetActive(true);
            }
        }

        UnActiveChild();
        foreach (RaidRankingInfo current in rankList)
        {
            if (current != null)
            {
                GameObject gameObject = AddItemSelf();
                if (gameObject != null)
                {
                    NUpdateRaidRankInfo component = gameObject.GetComponent<NUpdateRaidRankInfo>();
                    if (component != null)
                    {
                        component.UpdateGui(current);

                        // Anchoring the left and right edges to the scroll view and updating once
                        // gives the row the view's width. SetAnchor(null) then removes the
                        // anchors, so the row no longer follows the view.
                        UIRect rc = component.GetComponent<UIRect>();            
                        rc.leftAnchor.target = mScrollView.transform;
                        rc.rightAnchor.target = mScrollView.transform;
                        rc.ResetAnchors();
                        rc.UpdateAnchors();
                        rc.SetAnchor((Transform)null);

                    }
                }
            }
        }
        ResetPosition();
    }

    /// <summary>
    /// Returns 1 when a has less damage, so higher damage sorts first; for example, 900 comes
    /// before 500.
    /// </summary>
    public int ComparerHightScore(RaidRankingInfo a, RaidRankingInfo b)
    {
        if (a.damage < b.damage)
        {
            return 1;
        }
        if (a.damage == b.damage)
        {
            return 0;
        }
        return -1;
    }
}
