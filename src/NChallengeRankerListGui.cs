/*
 * Fills a scrolling grid with ranking rows for one ranking category. Enabling the object sets a
 * flag. The next Update sends that category's request through NChallengeInven; if no request goes
 * out, it rebuilds the list at once from the cached rankers. UpdateGuiByPvpRankingLists recycles
 * inactive grid rows or instantiates the template, hands each row a record, lays out the grid,
 * then uses UpdateCOC to scroll once to a selected user. For the tier category, the tier group
 * shown is kept in m_LastGroup, which the up and down handlers step and resend through
 * Send_PvpTierRank.
 */
using UnityEngine;
using System;

public class NChallengeRankerListGui : MonoBehaviour
{
    /// <summary>
    /// Meant to be set per instance. None is logged as an error at refresh and replaced with Tier.
    /// </summary>
    public RankingsType m_RankingsType = RankingsType.None;

    public UIScrollView m_Scroll;
    public UIGrid m_Grid;
    public GameObject m_Child;
    public UILabel m_TierGroup;
    public UILabel m_lbNoneRank;

    /// <summary>
    /// Tier group for the tier list. While None, Send_PvpTierRank replaces it with the player's own
    /// group; values below Brons are clamped to Brons.
    /// </summary>
    TierGroup m_LastGroup;

    public NChallengeRankerListGui()
    {
    }

    void Start()
    {
    }

    public void Update()
    {
        UpdateCheck();
    }

    void OnEnable()
    {
        // Each enable produces one refresh on the next Update, so reopening the panel requests
        // fresh data.
        UpdateFlag = true;
    }

    bool UpdateFlag = false;
    void UpdateCheck()
    {
        if (UpdateFlag == false)
            return;

        UpdateFlag = false;

        if(m_RankingsType == RankingsType.None)
        {
            Debug.LogError("NChallengeRankerListGui m_RankingsType is None.");
            m_RankingsType = RankingsType.Tier;
        }

        // True means a server request was issued. False, including the case where NChallengeInven
        // is missing, rebuilds immediately from whatever GetRankers returns.
        bool bRequest = false;
        if(NChallengeInven.sm_Instance != null)
        {
            switch (m_RankingsType)
            {
            case RankingsType.Tier:
                {
                    bRequest = Send_PvpTierRank();
                }
                break;
            case RankingsType.High:
                {
                    bRequest = NChallengeInven.sm_Instance.Request_PvpThisWeeklyRank();
                }
                break;
            case RankingsType.Friend:
                {
                    bRequest = NChallengeInven.sm_Instance.Request_PvpFriendRank();
                }
                break;
            case RankingsType.HOF:
                {
                    bRequest = NChallengeInven.sm_Instance.Request_PvpHallOfFameRank();
                }
                break;
            case RankingsType.MyRnak:
                {
                    bRequest = NChallengeInven.sm_Instance.Request_PvpMyRank();
                }
                break;
            default:
                break;
            }
        }

        if(bRequest == false)
        {
            UpdateGuiByPvpRankingLists();
        }
    }

    public void UpdateGuiByPvpRankingLists()
    {
        if(m_Child == null || m_Grid == null)
        {
            return;
        }

        // Hides every existing row first, so rows from a previous fill don't stay visible when the
        // new list is shorter.
        NGuiBase.UnActiveChild(m_Grid);

        NPvpUserRankInfo[] pvpUserRankInfos = null;
        if(NChallengeInven.sm_Instance != null)
        {
            pvpUserRankInfos = NChallengeInven.sm_Instance.GetRankers(m_RankingsType);
        }

        string sGroupTitle = string.Empty;
        // The title is computed for every category. Any value outside the listed groups, None
        // included, uses the TierGroup_None key.
        switch (m_LastGroup)
        {
        case TierGroup.Brons:
        case TierGroup.Silver:
        case TierGroup.Gold:
        case TierGroup.Platinum:
        case TierGroup.Diamond:
        case TierGroup.Champion:
            sGroupTitle = NUtil.Localize(string.Format("TierGroup_{0}", m_LastGroup.ToString()));
            break;
        default:
            sGroupTitle = NUtil.Localize("TierGroup_None");
            break;
        }

        if(m_lbNoneRank != null)
        {
            bool bGrid = false;
            if (pvpUserRankInfos != null && pvpUserRankInfos.Length > 0)
                bGrid = true;

            // The empty-list label appears when the rankers array is null or has zero length.
            m_lbNoneRank.gameObject.SetActive(bGrid == false);

            if(bGrid == false)
            {
                string sNoneRank = string.Empty;
                switch (m_RankingsType)
                {
                case RankingsType.Tier:
                    // The localized tier text is a format string that takes the group title as its
                    // first argument.
                    sNoneRank = string.Format(NUtil.Localize("Pvp_TireRank_NoneRank"), sGroupTitle); break;
                // Friend and other categories have no case here, so their empty message is an
                // empty string.
                case RankingsType.High: sNoneRank = NUtil.Localize("Pvp_HighRank_NoneRank"); break;
                case RankingsType.HOF: sNoneRank = NUtil.Localize("Pvp_HOFRank_NoneRank"); break;
                case RankingsType.MyRnak: sNoneRank = NUtil.Localize("Pvp_MyRank_NoneRank"); break;
                }

                m_lbNoneRank.text = sNoneRank;
            }
        }

        if(m_TierGroup != null)
        {
            m_TierGroup.text = sGroupTitle;
        }

        if (pvpUserRankInfos != null)
        {
            for (int i = 0; i < pvpUserRankInfos.Length; i++)
            {
                // Null records are skipped, but the row name still uses i, so names can skip
                // numbers.
                if (pvpUserRankInfos[i] == null)
                    continue;

                // Reuses an inactive row from the grid when one exists; otherwise instantiates
                // m_Child under the grid.
                var obj = NGuiBase.GetUnActiveChild<NChallengeRankObjGui>(m_Grid.transform);
                if (obj == null)
                    obj = NGuiBase.AddChild(m_Grid.gameObject, m_Child, false);

                if (obj == null)
                    continue;

                obj.SetActive(true);

                obj.name = string.Format("Ranker{0}", i);

                NChallengeRankObjGui stRankObjGui = obj.GetComponent<NChallengeRankObjGui>();
                if (stRankObjGui != null)
                {
                    // This only marks the row dirty; its content is drawn on the row's next
                    // Update.
                    stRankObjGui.PvpUserRankInfo = pvpUserRankInfos[i];
                }

                // Anchors the row's left and right edges to the scroll view so the row takes its
                // width, applies that once, then removes the anchors so the grid can position the
                // row freely.
                UIRect rect = stRankObjGui.GetComponent<UIRect>();
                rect.leftAnchor.target = m_Scroll.transform;
                rect.rightAnchor.target = m_Scroll.transform;
                rect.ResetAnchors();
                rect.UpdateAnchors();
                rect.SetAnchor((Transform)null);
            }

            // Lays out the rows and resets the scroll to its start before UpdateCOC moves it.
            m_Grid.Reposition();

            if (m_Scroll != null)
            {
                m_Scroll.ResetPosition();
            }

            UpdateCOC();
        }
    }

    protected void UpdateCOC()
    {
        if (NSceneChallengeRootGui.sm_Instance == null)
            return;

        if (m_Grid == null || m_Scroll == null || m_Scroll.panel == null)
            return;

        // The selected user is one-shot: zero means no selection, and it is cleared before the
        // search so the scroll happens only once.
        ulong user_seq = NSceneChallengeRootGui.m_SelectUserSeq;
        if (user_seq <= 0)
            return;

        NSceneChallengeRootGui.m_SelectUserSeq = 0;

        // Half the number of rows that fit in the view. Example: a view height of 600 and a cell
        // height of 100 give 6 rows, so 3.
        int viewCount = (int)(m_Scroll.panel.GetViewSize().y / m_Grid.cellHeight) / 2;

        GameObject target = null;
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            GameObject obj = m_Grid.transform.GetChild(i).gameObject;

            NChallengeRankObjGui stRankObjGui = null;
            if (obj != null && obj.activeSelf)
            {
                stRankObjGui = obj.GetComponent<NChallengeRankObjGui>();
            }

            if (stRankObjGui == null || stRankObjGui.PvpUserRankInfo == null)
                continue;

            // In the MyRnak list, the match is on the local player's nickname; other lists match
            // the selected user_seq.
            if (m_RankingsType == RankingsType.MyRnak &&
                NUserInstance.sm_Instance != null)
            {
                if (string.Equals(stRankObjGui.PvpUserRankInfo.nick_name, NUserInstance.sm_Instance.m_NickName) == false)
                    continue;
            }
            else
            {
                if (stRankObjGui.PvpUserRankInfo.user_seq != user_seq)
                    continue;
            }

            // A match within the first viewCount children is already visible, so it is skipped,
            // and with no later match no scroll happens.
            if (i < viewCount)
                continue;

            target = obj;
            break;
        }

        if (target == null)
            return;

        // The negated position of the target in the panel's local space is the panel offset that
        // brings the target to the panel origin.
        Vector3 vPoint = -m_Scroll.panel.cachedTransform.InverseTransformPoint(target.transform.position);

        if (!m_Scroll.canMoveHorizontally)
            vPoint.x = m_Scroll.panel.cachedTransform.localPosition.x;
        if (!m_Scroll.canMoveVertically)
            vPoint.y = m_Scroll.panel.cachedTransform.localPosition.y;

        // The panel moves by vGap and its clip offset moves by the opposite amount, so the clipped
        // area stays in place on screen while the content shifts.
        Vector3 vCal = m_Scroll.panel.cachedTransform.localPosition;
        m_Scroll.panel.cachedTransform.localPosition = vPoint;
        Vector3 vGap = vPoint - vCal;

        Vector2 co = m_Scroll.panel.clipOffset;
        co.x -= vGap.x;
        co.y -= vGap.y;
        m_Scroll.panel.clipOffset = co;

        // Pulls the content back immediately if the jump scrolled past the end of the list.
        m_Scroll.RestrictWithinBounds(true, m_Scroll.canMoveHorizontally, m_Scroll.canMoveVertically);
    }

    public void OnClick_UpTireRankings()
    {
        if (m_LastGroup == TierGroup.Champion)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challenge_0005"));
            return;
        }

        // Steps the enum by one value; the request's result is not checked here.
        m_LastGroup = m_LastGroup + 1;
        Send_PvpTierRank();
    }

    public void OnClick_DownTireRankings()
    {
        if (m_LastGroup == TierGroup.Brons)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Challenge_0005"));
            return;
        }

        m_LastGroup = m_LastGroup - 1;
        Send_PvpTierRank();
    }

    /// <summary>
    /// Resolves None to the player's current tier group from m_PvpInfo and clamps anything below
    /// Brons before requesting. m_LastGroup keeps the new value even if no request is issued.
    /// Returns whether a request went out.
    /// </summary>
    public bool Send_PvpTierRank()
    {
        bool bRequest = false;
        if (NChallengeInven.sm_Instance != null)
        {
            if (m_LastGroup == TierGroup.None)
                m_LastGroup = NChallengeInven.sm_Instance.m_PvpInfo.PvpTierGroup;

            if (m_LastGroup < TierGroup.Brons)
                m_LastGroup = TierGroup.Brons;

            bRequest = NChallengeInven.sm_Instance.Request_PvpTierRank(m_LastGroup);
        }
        return bRequest;
    }
}
