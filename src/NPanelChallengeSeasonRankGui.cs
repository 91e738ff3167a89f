/*
 * Shows one season's hall-of-fame ranking as rows in a scrolling grid. On the first frame with
 * Season above zero, Update asks the session to fetch that season's ranking. Set then stores the
 * sorted entries and raises a flag, and the next Update rebuilds the rows through UpdateGui.
 * Season is static, so every instance shares it and it outlives the panel. sm_Instance points at
 * the live panel between Awake and OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPanelChallengeSeasonRankGui : NGuiBase {
    public static NPanelChallengeSeasonRankGui sm_Instance;

    public UILabel m_lbTitle;
    public UIScrollView m_Scroll;
    public UIGrid m_Grid;

    private List<NPvpHofRankInfo> m_SeasonHof = new List<NPvpHofRankInfo>();

    public GameObject m_Child;

    /// <summary>
    /// Set raises this flag and Update consumes it, so the grid is rebuilt at most once per frame,
    /// however many times Set is called in between.
    /// </summary>
    private bool m_NeedUpdate;

    /// <summary>
    /// Starts true so the season ranking is requested once per panel instance; nothing here sets it
    /// back to true.
    /// </summary>
    private bool m_Dirty = true;
    protected static uint m_SeasonNum = 0;

    public static uint Season
    {
        get
        {
            return m_SeasonNum;
        }
        set
        {
            m_SeasonNum = value;
        }
    }

    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start() {
        base.Start();
    }

    void Update()
    {
        if(m_Dirty && Season > 0)
        {
            m_Dirty = false;
            // The coroutine runs on the session object rather than this panel, so disabling or
            // destroying the panel does not stop it. m_Dirty is already cleared at this point, so
            // with no session the request is not retried.
            if(NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpHallOfFameRankSeasonInfo(Season));
        }

        if(!m_NeedUpdate)
            return;

        m_NeedUpdate = false;

        UpdateGui();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void Set(List<NetHallOfFameInfo> hof_list)
    {
        // The flag is raised before the null check, so a null list still leads to a redraw that
        // shows no rows.
        m_NeedUpdate = true;
        m_SeasonHof.Clear();

        if (hof_list == null)
            return;

        //rank순으로 정렬
        hof_list.Sort
        (
            delegate (NetHallOfFameInfo info_a, NetHallOfFameInfo info_b)
            {
                // Sorts ascending by rank. A null entry compares equal to anything, and nulls are
                // skipped when the entries are copied below.
                if (info_a == null || info_b == null) return 0;
                return new System.Collections.CaseInsensitiveComparer().Compare(info_a.rank, info_b.rank);
            }
        );

        for (int i = 0; i < hof_list.Count; i++)
        {
            if (hof_list[i] == null)
                continue;

            NPvpHofRankInfo info = new NPvpHofRankInfo(hof_list[i]);
            m_SeasonHof.Add(info);
        }
    }

    public void UpdateGui()
    {
        if(m_lbTitle) m_lbTitle.text = string.Format("{0} {1}", NUtil.Localize("Common_SEASON"), Season);

        if (m_Child == null || m_Grid == null)
            return;

        // Existing rows are deactivated first, then reused from that inactive pool. A new row is
        // cloned from m_Child only when no inactive row is left, so rows beyond the current count
        // stay hidden.
        NGuiBase.UnActiveChild(m_Grid);

        for (int i = 0; i < m_SeasonHof.Count; ++i)
        {
            if (m_SeasonHof[i] == null)
                continue;

            GameObject child = NGuiBase.GetUnActiveChild<NChallengeRankObjGui>(m_Grid.transform);
            if (child == null)
            {
                child = NGuiBase.AddChild(m_Grid.gameObject, m_Child);
            }

            if (child == null)
                continue;

            child.SetActive(true);
            child.name = string.Format("Ranker{0}", i);

            NChallengeRankObjGui obj = child.GetComponent<NChallengeRankObjGui>();
            if (obj != null)
            {
                obj.PvpUserRankInfo = m_SeasonHof[i];
            }

            // The row is anchored left and right to the scroll view and the anchors are applied
            // once, which stretches it to the scroll view's width. SetAnchor(null) then clears the
            // anchors so the grid can position the row.
            UIRect rect = obj.GetComponent<UIRect>();
            rect.leftAnchor.target = m_Scroll.transform;
            rect.rightAnchor.target = m_Scroll.transform;

            rect.ResetAnchors();
            rect.UpdateAnchors();
            rect.SetAnchor((Transform)null);
        }

        // Runs after every row is active, so the layout includes all current entries.
        m_Grid.Reposition();

        if (m_Scroll != null)
        {
            // 처음 위치로 되돌린다.
            m_Scroll.ResetPosition();
        }

    }
}
