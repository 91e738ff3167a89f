/*
 * Fills one row of the guild-war contribution ranking from the NetGuildWarRankInfo in _Net: rank,
 * level with guild grade, nickname, master card icon and points. It also marks the row that
 * belongs to the current user. UpdateGui first resets the text fields to "-" through InitGui, so a
 * null _Net leaves a placeholder row.
 */
using System;
using UnityEngine;

public class NGuildWarContributivenessRankObj : MonoBehaviour {
    [HideInInspector]
	public NetGuildWarRankInfo _Net = null;
	
	public UILabel m_Rank = null;
	public UISprite m_Icon = null;
	public UILabel m_LvGrade = null;
	public UILabel m_NickName = null;
	public UILabel m_Point = null;
    public GameObject m_IsMine = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void InitGui()
	{
		if (m_Rank != null) {
			m_Rank.text = "-";
		}
		
		if (m_LvGrade != null) {
			m_LvGrade.text = "-";
		}
		
		if (m_NickName != null) {
			m_NickName.text = "-";
		}
		
		if (m_Point != null) {
			m_Point.text = "-";
		}
	}
	
	public void UpdateGui()
	{
		InitGui();
		
		if (_Net == null) {
			return;
		}
		
		if (m_Rank != null) {
			m_Rank.text = _Net.rank.ToString();
		}
		
		if (m_NickName != null) {
			m_NickName.text = _Net.nick_name;
		}


		if (m_LvGrade != null) {
			string grade = string.Empty;
			// A grade outside the three handled values leaves the grade text empty, giving "Lv.30
			// " for level 30.
			switch((NGuildGrade)_Net.grade)
			{
				case NGuildGrade.Master:
					grade = NUtil.Localize("Label_Guild_Master");
					break;
				case NGuildGrade.SubMaster:
					grade = NUtil.Localize("Label_Guild_SubMaster");
					break;
				case NGuildGrade.Normal:
					grade = NUtil.Localize("Label_Guild_Normal");
					break;
			}
			m_LvGrade.text = string.Format("Lv.{0} {1}", _Net.user_level, grade);
		}
		
		
		if (m_Icon != null)
        {
			NCardData cardData = null;
            if (NDataManager.sm_Instance != null)
            {
		        cardData = NDataManager.sm_Instance.FindCardData(_Net.master_card_index);
			}
			// If the card data is not found, the icon keeps its previous sprite, since InitGui
			// does not reset it.
			if (cardData != null)
            {
                m_Icon.atlas = cardData.GetCardAtlas();
                m_Icon.spriteName = cardData.GetCardSpriteName();
			}
		}
		
		if (m_Point != null) {
            m_Point.text = NUtil.GetMoneyString(_Net.guild_war_point.ToString());
		}

        bool isMine = false;
        if (NUserInstance.sm_Instance != null)
        {
            // A row is matched to the user by exact nickname equality.
            isMine = string.Equals(_Net.nick_name, NUserInstance.sm_Instance.m_NickName);
        }
        if (m_IsMine != null)
            m_IsMine.SetActive(isMine);
	}
}
