/*
 * Shows the guild war reward table. Start writes the LP thresholds into the point labels, and
 * turning a toggle on redraws its tab, of which only index 0, the season rewards, draws anything.
 * The season view lists rewards of types 1 and 2 from NDataManager, reusing hidden rows before
 * instantiating new ones. It enables the take-reward button only for a master while
 * m_GuildWarRewardIndex is positive. Taking the reward checks the master grade, then starts the
 * reward coroutine on the session.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPanelGuildWarRewardTableDlg : NGuiBase
{
    public static NPanelGuildWarRewardTableDlg sm_Instance = null;

    public UIGrid   m_Grid;
    public UIScrollView m_ScrollView;
    public GameObject   m_ChildPrefab;

    public UIToggle[]   m_Toggles;
    public UILabel[]    m_PointLabels;

    public UIButton m_btnReward = null;

    /// <summary>
    /// Starts at -1, so the first toggle turned on always triggers a redraw.
    /// </summary>
    private int m_SelectIndex = -1;

    protected override void Start()
    {
        base.Start();

        // Set in Start rather than Awake, so sm_Instance stays null until this dialog's Start has
        // run.
        sm_Instance = this;

        // Labels run from Champion downward, each non-null label five tiers below the previous
        // one; null labels do not advance the tier.
        Tier tier = Tier.Champion;
        int len = m_PointLabels.Length;

        NDataManager instance = NDataManager.sm_Instance;

        for(int i = 0; i < len; ++i)
        {
            if (m_PointLabels[i] != null)
            {
                m_PointLabels[i].text = string.Format(NUtil.Localize("Format_PointOver"), instance.FindGuildWarLpPointForTier(tier));
                tier -= 5;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void OnChange_Toggle(int index)
    {
        if(m_Toggles != null &&
            index < m_Toggles.Length &&
            m_Toggles[index] != null)
        {
            // Ignores toggles turning off, and ignores reselecting the current tab.
            if(m_Toggles[index].value == true)
            {
                if (m_SelectIndex != index)
                {
                    m_SelectIndex = index;

                    UpdateGui();
                }
            }
        }
    }

    public void UpdateGui()
    {
        if (m_SelectIndex == 0)
            UpdateSeasonReward();
    }

    internal void UpdateSeasonReward()
    {
        if(m_btnReward != null)
        {
            bool canProcReward = false;
            if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade == NGuildGrade.Master)
            {
                canProcReward = (NGuildInven.sm_Instance.m_GuildWarRewardIndex > 0);
            }

            m_btnReward.isEnabled = canProcReward;
        }

        if (m_Grid == null || m_ChildPrefab == null)
            return;

        UnActiveChild(m_Grid);

        if (NDataManager.sm_Instance == null)
            return;

        Dictionary<int, NGuildWarRewardData> RewardData = NDataManager.sm_Instance.GuildWarRewardDataMap;

        if(RewardData != null)
        {
            // Rows follow the dictionary's enumeration order.
            foreach(var kv in RewardData)
            {
                if (kv.Value.m_RewardType != 1 &&
                    kv.Value.m_RewardType != 2)
                    continue;

                // An inactive row already under the grid is reused before a new one is
                // instantiated from m_ChildPrefab.
                GameObject childObj = GetUnActiveChild<NGuildRankRewardGui>(m_Grid.transform);
                if(childObj == null)
                {
                    childObj = AddChild(m_Grid.gameObject, m_ChildPrefab, false);
                }

                if (childObj == null)
                    continue;

                childObj.SetActive(true);

                NGuildRankRewardGui gui = childObj.GetComponent<NGuildRankRewardGui>();

                if(gui != null)
                {
                    gui.RewardData = kv.Value;
                }

            }
        }

        // Makes the grid lay out the activated rows again.
        m_Grid.repositionNow = true;
    }

    public void OnClick_TakeReward()
    {
        bool procReward = false;
        if (NGuildInven.sm_Instance != null && NGuildInven.sm_Instance.GuildGrade == NGuildGrade.Master)
        {
            procReward = true;
        }

        // A missing guild inventory also leads to the permission message.
        if (procReward == false)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_GUILD_PERMISSION"));
            return;
        }

        if(NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarReward());
        }
    }
}
