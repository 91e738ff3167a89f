/*
 * Displays one player's entry in a challenge ranking list. Assigning PvpUserRankInfo only stores
 * the record and raises a dirty flag. The next Update clears the flag and redraws the labels and
 * sprites through UpdateChallengeRankObjGui, which first blanks the text fields with Init. Rank
 * colour and size come from GetRankFontInfo. The click handlers use the stored record to open the
 * season ranking dialog, request hall-of-fame details for the user, or visit the player, each
 * through coroutines on the session object.
 */
using UnityEngine;

public class NChallengeRankObjGui : MonoBehaviour
{
	/// <summary>
	/// Dirty flag set by the PvpUserRankInfo setter and consumed in Update, so several assignments
	/// within one frame produce a single redraw.
	/// </summary>
	bool m_Update = false;

    public UISprite m_SpTitleCard;
    public UILabel m_NickName;
    public UILabel m_GuildName;
    public UILabel m_TireName;
    public UILabel m_PvpPoint;
    public UILabel m_lbSeasonNumber;
    public int m_DefaultRankFontSize = 24;
    public int m_TopRankFontSize = 24;
    public int m_DefaultRankDescFontSize = 24;
    public int m_TopRankDescFontSize = 24;
    public Color m_DefaultRankFontColor;
    /// <summary>
    /// Element i is the colour for rank i+1, so the array length decides how many top ranks get the
    /// top-rank style.
    /// </summary>
    public Color[] m_TopRankFontColor;
    public UITable m_RankTable;
    public UILabel m_Rank;
    public UILabel m_RankDesc;
    public UISprite m_GroupEmblem;
    public UISprite m_TireEmblem;
    public UILabel m_TireNum;
    public GameObject m_MyFlag;
    
    public NPvpUserRankInfo m_PvpUserRankInfo { get; protected set; }
    /// <summary>
    /// Any assignment marks the row dirty, including null or the same record; a null record redraws
    /// as a blank row.
    /// </summary>
    public NPvpUserRankInfo PvpUserRankInfo
    {
        set   { m_PvpUserRankInfo = value; m_Update = true; }
        get     { return m_PvpUserRankInfo; }
    }

    public NChallengeRankObjGui()
    {
    }

	void Start()
    {
    }
    
    void Update()
    {
		if(m_Update)
		{
			m_Update = false;
			UpdateChallengeRankObjGui();
		}
    }

    public void OnClick_SeasonDetail()
    {
        if (NSession.sm_Session != null && m_PvpUserRankInfo != null)
        {
            // A season number of zero or less stops here with a notice instead of opening the
            // season dialog.
            if (m_PvpUserRankInfo.SeasonNumber <= 0)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), "SeasonNumber == 0");
                return;
            }

            // The season is stored even when the dialog is already open; a new dialog is pushed
            // only when no instance exists.
            NPanelChallengeSeasonRankGui.Season = m_PvpUserRankInfo.SeasonNumber;

            if (NPanelChallengeSeasonRankGui.sm_Instance == null &&
                NManagerBase.sm_BaseInstance != null)
            {
                NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/challenge/NPanelChallengeSeasonRankGui.prefab", GameLoad.CachingType.Mortality_LoadStep);
            }
        }
    }

    public void OnClick_SeasonUserDetail()
    {
        if (NSession.sm_Session != null && m_PvpUserRankInfo != null)
        {
            if (m_PvpUserRankInfo.SeasonNumber <= 0 || m_PvpUserRankInfo.rank <= 0)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), "SeasonNumber == 0 || Rank == 0");
                return;
            }

            // Records HofDetail as the root scene's restore value only while the season rank panel
            // is open.
            if (NPanelChallengeSeasonRankGui.sm_Instance != null)
            {
                NSceneChallengeRootGui.Restore = NSceneChallengeRootGui.RestoreGui.HofDetail;
            }

            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpHallOfFameRankUserInfo(m_PvpUserRankInfo));
        }
    }

    public void OnClick_Visit()
    {
        if (NSession.sm_Session != null && m_PvpUserRankInfo != null)
        {
            // Compares nicknames, not user_seq, to reject a visit to the player's own entry.
            if(NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.m_NickName == m_PvpUserRankInfo.nick_name)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("ERROR_VISIT_MYSELF"));
                return;
            }

            if (NPanelChallengeSeasonRankGui.sm_Instance != null)
            {
                NSceneChallengeRootGui.Restore = NSceneChallengeRootGui.RestoreGui.HofDetail;
            }

			NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_Visit(m_PvpUserRankInfo.user_seq,m_PvpUserRankInfo.nick_name,TroopType.Troop_Pvp));
        }
    }

	/// <summary>
	/// Clears the text fields and hides the own-entry flag. Sprites, colours and the m_RankDesc
	/// text are left as they are. The Unity object truth test also fails for destroyed components.
	/// </summary>
	public void Init()
    {
        if (m_NickName)
        {
            m_NickName.text = string.Empty;
        }

        if (m_GuildName)
        {
            m_GuildName.text = string.Empty;
        }

        if (m_TireName)
        {
            m_TireName.text = string.Empty;
        }

        if (m_PvpPoint)
        {
            m_PvpPoint.text = string.Empty;
        }

        if (m_Rank)
        {
            m_Rank.text = string.Empty;
        }

        if (m_lbSeasonNumber)
        {
            m_lbSeasonNumber.text = string.Empty;
        }

        if (m_MyFlag)
        {
            m_MyFlag.SetActive(false);
        }
    }

    void UpdateChallengeRankObjGui()
    {
        const bool bTrue = true;

        // Blanking first means a null record leaves an empty row rather than stale data from a
        // previous record.
        Init();

        if (m_PvpUserRankInfo == null)
        {
            return;
        }

        if (m_MyFlag)
        {
            // The own-entry flag is shown when the record's nickname equals the local user's
            // nickname.
            bool bMine =  (NUserInstance.sm_Instance != null && string.Equals(m_PvpUserRankInfo.nick_name, NUserInstance.sm_Instance.m_NickName) == bTrue);
            m_MyFlag.SetActive(bMine);
        }

        if (m_NickName != null)
        {
            m_NickName.text = m_PvpUserRankInfo.nick_name;
        }
        
        if (m_GuildName)
        {
            m_GuildName.text = m_PvpUserRankInfo.guild_name;
        }

        if (m_lbSeasonNumber != null)
        {
            // A season number of zero or less leaves the label blank, as set by Init.
            if(m_PvpUserRankInfo.SeasonNumber > 0)
                m_lbSeasonNumber.text = m_PvpUserRankInfo.SeasonNumber.ToString();
        }

        if (m_TireName != null)
        {
            m_TireName.text = string.Empty;
        }

        // The league points are cast to int before being passed as text to the money formatter.
        int pointmoney = (int)m_PvpUserRankInfo.lp_point;
        if (m_PvpPoint)
        {
            m_PvpPoint.text = NUtil.GetMoneyString(pointmoney.ToString());
        }
        
        UnityEngine.Color font_color;
        int font_rank_size = 0;
        int font_desc_size = 0;

        // Example: with three top colours, rank 2 gives index 1 and a top colour, while rank 5
        // gives index 4 and the defaults.
        GetRankFontInfo((int)m_PvpUserRankInfo.rank, out font_color, out font_rank_size, out font_desc_size);

        if (m_Rank)
        {
            m_Rank.text = m_PvpUserRankInfo.rank.ToString();
            m_Rank.color = font_color;
            m_Rank.fontSize = font_rank_size;
        }

        if(m_RankDesc)
        {
            m_RankDesc.color = font_color;

            m_RankDesc.fontSize = font_desc_size;
        }

        if (m_RankTable != null)
        {
            // The rank label's text and font size may have changed, so the table is laid out
            // again.
            m_RankTable.Reposition();
        }

        if (m_SpTitleCard != null && NDataManager.sm_Instance != null)
        {
            NCardData cardData = NDataManager.sm_Instance.FindCardData(m_PvpUserRankInfo.master_card_index);
            if (cardData != null)
            {
                m_SpTitleCard.atlas = cardData.GetCardAtlas();
                m_SpTitleCard.spriteName = cardData.GetCardSpriteName();
            }
        }

        // Tier and tier group are looked up from the league points, not from the rank.
        Tier currentTier = NDataManager.FindPvpTierByLP(m_PvpUserRankInfo.lp_point);
        TierGroup currentTierGroup = NDataManager.FindPvpTierGroupByLP(m_PvpUserRankInfo.lp_point);
        string GroupEmblem = string.Empty;
        string TireEmblem = string.Empty;
        NPvpInfo.GetTierNames(currentTierGroup, currentTier, out GroupEmblem, out TireEmblem);

        // The localization key is built from the enum name, for example TierGroup_Gold.
        if (m_TireName != null)
            m_TireName.text = NUtil.Localize(string.Format("TierGroup_{0}", currentTierGroup));

        if (m_GroupEmblem != null)
            m_GroupEmblem.spriteName = GroupEmblem;

        if (m_TireEmblem != null)
            m_TireEmblem.spriteName = TireEmblem;

        if (m_TireNum != null)
        {
            // Champion shows no tier number and keeps its current active state. Other groups hide
            // the label when the converted number is 0.
            if(currentTierGroup == TierGroup.Champion)
                m_TireNum.text = string.Empty;
            else
            {
                int iTire = NPvpInfo.ConvertTierNum(currentTier);
                m_TireNum.gameObject.SetActive(iTire != 0);
                m_TireNum.text = iTire.ToString();
            }
        }
    }

    /// <summary>
    /// Subtracts one from the rank and clamps the result at 0, so ranks of 0 or below use the first
    /// top colour when the array is non-empty. Example: with three colours, rank 3 gives index 2,
    /// which is styled, while rank 4 gives index 3, which falls through to the defaults. A null
    /// array always gives the defaults.
    /// </summary>
    public void GetRankFontInfo(int rank, out UnityEngine.Color font_color, out int font_rank_size, out int font_desc_size)
    {
        int index = rank - 1;

        if (index < 0)
        {
            index = 0;
        }

        if (m_TopRankFontColor != null && 
            index < m_TopRankFontColor.Length)
        {
            font_color = m_TopRankFontColor[index];
            font_rank_size = m_TopRankFontSize;
            font_desc_size = m_TopRankDescFontSize;
            return;
        }

        font_color = m_DefaultRankFontColor;
        font_rank_size = m_DefaultRankFontSize;
        font_desc_size = m_DefaultRankDescFontSize;
    }
}
