/*
 * Shows one row of the hire ranking: rank number, nickname, total hire count, the mercenary card
 * and a marker on the current user's own row. Setting RankInfo or RankNum marks the row dirty, and
 * Update redraws it once on the next frame, so callers only assign values. The first ranks take
 * colours and sizes from the top-rank table and the rest use defaults. Clicking the row opens the
 * mercenary dialog and starts a visit to that user's base troop.
 */
using System;
using UnityEngine;
using WebPacket;

public class NMercenaryRankGui : MonoBehaviour
{
    protected NetMercenaryRankInfo m_RankInfo;
    protected int m_RankNum;

    // rank info
    public Color m_DefaultRankFontColor;
    public Color[] m_TopRankFontColor;
    public UITable m_RankTable;

    public UILabel m_Rank;
    public UILabel m_RankDesc;
    public UILabel m_NickName;
    public UILabel m_TotalHireCnt;
    public UILabel m_HireCnt;
    public GameObject m_MyFlag;
    public NUpdateCardInstInfo m_CardInfo;

    public int m_DefaultRankFontSize = 24;
    public int m_TopRankFontSize = 24;

    public int m_DefaultRankDescFontSize = 24;
    public int m_TopRankDescFontSize = 24;

    bool m_NeedUpdate = true;

    public NetMercenaryRankInfo RankInfo
    {
        set
        {
            m_RankInfo = value;
            m_NeedUpdate = true;
        }
    }
    public int RankNum { set { m_RankNum = value; m_NeedUpdate = true; } }

    void Start()
    {
        
    }

    void Update()
    {
        UpdateGui(false);
    }

    public void UpdateGui(bool bForce=false)
    {
        bool bMine = true;
        // Skips the redraw unless forced or a value changed since the last draw.
        if (!bForce && !m_NeedUpdate)
            return;

        m_NeedUpdate = false;

        Color font_color;
        int font_rank_size, font_desc_size;
        GetRankFontInfo(m_RankNum, out font_color, out font_rank_size, out font_desc_size);

        if (m_Rank)
        {
            m_Rank.text = m_RankNum.ToString();
            m_Rank.color = font_color;
            m_Rank.fontSize = font_rank_size;
        }
        if (m_RankDesc)
        {
            m_RankDesc.color = font_color;
            m_RankDesc.fontSize = font_desc_size;
        }
        // The table is repositioned after the font sizes change so its layout follows the new
        // label sizes.
        if (m_RankTable != null)
            m_RankTable.Reposition();

        if (m_NickName)
        {
            m_NickName.text = m_RankInfo != null ? m_RankInfo.nick_name : string.Empty;
        }

        if (m_TotalHireCnt)
        {
            UInt32 hired_cnt = m_RankInfo != null ? m_RankInfo.hired_cnt : 0;
            m_TotalHireCnt.text = NUtil.GetMoneyString(hired_cnt.ToString());
        }

        if (m_CardInfo != null && m_RankInfo != null)
        {
            NCardData card_data = null;
            if (NDataManager.sm_Instance != null)
                card_data = NDataManager.sm_Instance.FindCardData(m_RankInfo.mercenary_card_index);

            // A fresh card instance is built from the rank fields on each redraw; card_data is
            // passed as found and may be null when there is no data manager or the index is
            // unknown.
            NCardInstance inst = new NCardInstance(card_data);
            inst.Card_Seq = m_RankInfo.mercenary_card_seq;
            inst.Level = m_RankInfo.mercenary_card_level;
            inst.SetEnchance(m_RankInfo.mercenary_card_enhance);
            inst.CoustumeIndex = m_RankInfo.mercenary_costume_index;
            m_CardInfo.Card_Inst = inst;
        }

        // 본인이면 활성화 한다.
        if(m_MyFlag)
        {
            // The marker shows only when the entry's nickname equals the current user's nickname.
            bool bIsMyRank = NUserInstance.sm_Instance != null && m_RankInfo != null &&
                string.Equals(m_RankInfo.nick_name, NUserInstance.sm_Instance.m_NickName) == bMine; 
            m_MyFlag.SetActive(bIsMyRank);
        }
	}

    /// <summary>
    /// Rank 1 maps to the first top-rank colour, and ranks of zero or below also use the first.
    /// Example: with three top colours, rank 3 uses index 2 with the top sizes, while rank 4 falls
    /// back to the defaults.
    /// </summary>
    public void GetRankFontInfo(int rank, out Color font_color, out int font_rank_size, out int font_desc_size)
    {
        int index = rank - 1;
        if (index < 0)
            index = 0;

        if (m_TopRankFontColor != null && index < m_TopRankFontColor.Length)
        {
            font_color = m_TopRankFontColor[index];
            font_rank_size = m_TopRankFontSize;
            font_desc_size = m_TopRankDescFontSize;
        }
        else
        {
            font_color = m_DefaultRankFontColor;
            font_rank_size = m_DefaultRankFontSize;
            font_desc_size = m_DefaultRankDescFontSize;
        }
    }

	// 방문하려면 UserSeq, TroopType 필요
    public void OnClick_Visit()
    {
        if (NSession.sm_Session != null && m_RankInfo != null)
        {
            // 본인에게 예의 바르게.
            if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_NickName == m_RankInfo.nick_name)
            {
                // Visiting oneself is refused with a notice before any dialog or request is
                // started.
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_MYSELF"), null, string.Empty);
                return;
            }

            NMercenaryDlg.Restore = NMercenaryDlg.RestoreGui.Rank;
            if ( NPopupManager.sm_Instance != null )
            {
                NPopupManager.sm_Instance.Add_Popup( "bundle/gui/mercenary/NPanelMercenaryDlg.prefab", NSceneStage.SceneStage_Lobby, 0.2f );
            }

            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_Visit(m_RankInfo.user_seq,m_RankInfo.nick_name,TroopType.Troop_Base));
        }
    }
}
