/*
 * Wraps one guild's NetGuildInfo record with typed accessors, a member table keyed by user
 * sequence, and an NGuildCastleInstance for guild-war castle defence. Most properties read and
 * write straight through to the record and assume it is set. OnGuildWarCastleTroop rebuilds one
 * gate's defending deck from a server troop message. It first withdraws cards the server no longer
 * lists, then re-creates each listed card with its items and skills and joins it to the castle's
 * troop dictionary. UpdateWarRank copies war ranking fields from another record.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

//--------------------------------------------------------
/// <summary>
/// 길드 객체 데이터
/// </summary>
public class NGuildInstance 
{
    private NetGuildInfo _BaseInfo = null;
    /// <summary>
    /// Starts true, so member data counts as stale until something clears it; this class neither
    /// clears this flag nor sets m_Dirty_Members_Time.
    /// </summary>
    public bool m_Dirty_Members = true;
    public System.DateTime m_Dirty_Members_Time;
    [HideInInspector]
    public bool[] m_Dirty_GuildWarCastleTroop; // 길드전 성내부 주둔병 정보 변경유무

    public Dictionary<UInt64, NetGuildMemberInfo> _Members = new Dictionary<ulong, NetGuildMemberInfo>();
    /// <summary>
    /// Built with the parameterless castle constructor, so it starts with an empty
    /// NetGuildCastleInfo and four formation-level slots.
    /// </summary>
    protected NGuildCastleInstance m_GuildCastleInst = new NGuildCastleInstance();

    public NGuildInstance(NetGuildInfo baseInfo)
    {
        BaseInfo = baseInfo;
		// One flag per castle gate, all starting true, so each gate's garrison counts as changed
		// until cleared.
		m_Dirty_GuildWarCastleTroop = new bool[4];
        for (int i = 0; i < m_Dirty_GuildWarCastleTroop.Length; ++i)
        {
            m_Dirty_GuildWarCastleTroop[i] = true;
        }
    }   

    #region 멤버 변수
    public NetGuildInfo BaseInfo { get { return _BaseInfo; } set { _BaseInfo = value; } }

    public List<NetGuildMemberInfo> Memebers
    {
        // Returns null rather than an empty list when there are no members; otherwise it returns a
        // new list built from the values.
        get { return (_Members.Count > 0) ? _Members.Values.ToList() : null; }
    }

    public int Member_Count
    {
        get
        {
            // Unlike most other accessors, this one tolerates a missing record.
            if (_BaseInfo != null)
                return _BaseInfo.guild_membercnt;

            return 0;
        }
    }

    // 길드 성 데이터 (길드 방어전)
    public NGuildCastleInstance GuildCastleInst { get { return m_GuildCastleInst; } set { m_GuildCastleInst = value; } }

    public UInt64 Seq { get { return Convert.ToUInt64(this.BaseInfo.guild_seq); } }

    public string Master_Nickname { get { return this.BaseInfo.guild_master_nickname; } }

    public string GuildName { get { return this.BaseInfo.guild_name; } }

    public byte Autoreg { get { return this.BaseInfo.guild_autoreg; } set { this.BaseInfo.guild_autoreg = value; } }

    public int Level 
    { 
        get {
            // Level is derived from guild_exp through NDataManager; without a data manager it
            // reports 1.
            if (NDataManager.sm_Instance != null)
                return NDataManager.GetGuildLevel(_BaseInfo.guild_exp);
            return 1;
        } 
    }

    public UInt64 Exp
    {
        get { return this.BaseInfo.guild_exp; } 
        set { this.BaseInfo.guild_exp = value; }
    }

    public byte Guild_Member_Count { get { return this.BaseInfo.guild_membercnt; } }

    public string Intro { get { return this.BaseInfo.guild_intro; } set { this.BaseInfo.guild_intro = value; } }

    public string Notice { get { return this.BaseInfo.guild_notice; } set { this.BaseInfo.guild_notice = value; } }

    public UInt64 Gold { get { return this.BaseInfo.guild_gold; } set { this.BaseInfo.guild_gold = value; } }

    public byte TaxRatio { get { return this.BaseInfo.guild_taxratio; } set { this.BaseInfo.guild_taxratio = value; } }

	/// <summary>
	/// 서버에서 가져온 길드ALPHA필드 길드 포스 시즌초기화마다 갱신
	/// </summary>
	public UInt64 RankPoint { get { return this.BaseInfo.rank_point; } set { this.BaseInfo.rank_point = value; } }

    public uint ConditionUserLevel { get { return this.BaseInfo.condition_user_level; } set { this.BaseInfo.condition_user_level = value; } }

    public uint ConditionUserBattlePoint { get { return this.BaseInfo.condition_user_battle_point; } set { this.BaseInfo.condition_user_battle_point = value; } }

    public byte SendTroops_Count { get { return this.BaseInfo.send_troops_count; } }

    public UInt64 Rank { get { return this.BaseInfo.rank; } set { this.BaseInfo.rank = value; } }

    public NGuildWarState War_State { get { return this.BaseInfo.guild_war_state; } set { this.BaseInfo.guild_war_state = value; } }
    #endregion

    public NGuildGrade GetGuildGrade(UInt64 user_seq)
    {
        // Users not in the member table report Normal grade.
        if (_Members.ContainsKey(user_seq))
        {
            return _Members[user_seq].guild_member_grade;
        }

        return NGuildGrade.Normal;
    }

    public NetGuildMemberInfo FindMember(UInt64 user_seq)
    {
        if (_Members.ContainsKey(user_seq))
        {
            return _Members[user_seq];
        }
        return null;
    }

    public void OnGuildWarCastleTroop(NGuildGate guildGate, NetCastleGateTroop castleGateTroop)
    {
        // A null message returns before the formation is touched.
        if (m_GuildCastleInst == null || castleGateTroop == null)
            return;
        
        if (castleGateTroop.troop_card_list != null)
        {
            List<NCardInstance> deck = m_GuildCastleInst.TroopDic.GetDeckCardList(TroopType.Troop_GuildGate, (NTroopsNo)guildGate);

            // 덱에 없는 인물정보는 제거
            if (deck != null)
            {
                for (int i = 0; i < deck.Count; ++i)
                {
                    if (deck[i] == null)
                        continue;

                    bool bExist = false;
                    // With an empty server list bExist stays false, so every card in the gate deck
                    // is withdrawn.
                    if (castleGateTroop.troop_card_list.Count > 0)
                    {
                        bExist = castleGateTroop.troop_card_list.Find(s => s.card_seq == deck[i].Card_Seq) != null;
                    }
                    // 서버 정보에 없으면 덱에서 퇴각 시킴
                    if (bExist == false)
                        m_GuildCastleInst.TroopDic.Withdraw(deck[i]);
                }
            }

            // 덱 정보 갱신
            for (int i = 0; i < castleGateTroop.troop_card_list.Count; ++i)
            {
                NetGuildCardInfo guildCard = castleGateTroop.troop_card_list[i];
                if (guildCard == null)
                    continue;

                // Withdrawing an existing card first keeps a single instance per card_seq in the
                // dictionary before the rebuilt card joins.
                NCardInstance cardInst = m_GuildCastleInst.TroopDic.FindCardInst(guildCard.card_seq);
                if (cardInst != null)
                {
                    // 캐릭터는 있으나 슬롯번호나 부대번호가 바뀔수 있으므로 제거 후 새로 등록
                    m_GuildCastleInst.TroopDic.Withdraw(cardInst);
                }
                 cardInst = new NCardInstance(new NCardInfo { user_seq = guildCard.user_seq, card_seq = guildCard.card_seq,
				 card_index = guildCard.card_index, card_exp = guildCard.card_exp, costume_index = guildCard.costume,
                    card_enhance_point = guildCard.card_enhance_point, card_transcendence = guildCard.card_transcendence });
              
                cardInst.Owner_NickName = guildCard.nick_name;
                cardInst.SetDeckSlotPos(TroopType.Troop_GuildGate, guildCard.troop_num, guildCard.troop_slot_pos);

                // 아이템 추가
                if (castleGateTroop.item_list != null)
                {
                    List<NItemInfo> cardItems = new List<NItemInfo>();
                    // The full item and skill lists are scanned for each card, picking entries
                    // whose card_seq matches; 5 cards and 30 items make 150 checks.
                    for (int j = 0; j < castleGateTroop.item_list.Count; ++j)
                    {
                        if (castleGateTroop.item_list[j] == null)
							continue;

                        if (castleGateTroop.item_list[j].card_seq == cardInst.Card_Seq)
                        {	                       
							cardItems.Add(NItemInfo.ConverToNItemInfo(castleGateTroop.item_list[j]));
                        }
                    }

                    // EquipItem and SetSkillInfo are called only when at least one entry matched.
                    if (cardItems.Count > 0)
                        cardInst.EquipItem(cardItems);
                }

                // 스킬 추가
                if (castleGateTroop.skill_list != null)
                {
                    List<NCardSkillInfo> cardSkills = new List<NCardSkillInfo>();
                    for (int j = 0; j < castleGateTroop.skill_list.Count; ++j)
                    {
                        if (castleGateTroop.skill_list[j] == null)
                            continue;

                        if (castleGateTroop.skill_list[j].card_seq == cardInst.Card_Seq)
                        {
                            cardSkills.Add(NCardSkillInfo.ConvertToNCardSkillInfo(castleGateTroop.skill_list[j]));
                        }
                    }

                    if (cardSkills.Count > 0)
                        cardInst.SetSkillInfo(cardSkills);
                }

                m_GuildCastleInst.TroopDic.TroopJoin(cardInst);
            }
        }

        // Formation type and level are applied even when troop_card_list is null. The level is
        // stored per formation type, not per gate.
        m_GuildCastleInst.SetDeckCampType(guildGate, castleGateTroop.fmt);
        m_GuildCastleInst.SetDeckCampLevel(castleGateTroop.fmt, castleGateTroop.fmt_lv);
    }

	public void UpdateWarRank(NetGuildInfo warinfo)
	{
		// Copies the eight guild-war ranking fields from warinfo onto the held record and leaves
		// all other fields untouched; if either record is missing, nothing changes.
		if (BaseInfo == null || warinfo == null)
			return;
		BaseInfo.guild_war_rank = warinfo.guild_war_rank;
		BaseInfo.guild_war_mmr = warinfo.guild_war_mmr;
		BaseInfo.guild_war_lp = warinfo.guild_war_lp;
		BaseInfo.guild_war_win_count = warinfo.guild_war_win_count; 
		BaseInfo.guild_war_lose_count = warinfo.guild_war_lose_count;
		BaseInfo.guild_war_draw_count = warinfo.guild_war_draw_count;
		BaseInfo.guild_war_successive_win_count = warinfo.guild_war_successive_win_count;
		BaseInfo.guild_war_successive_lose_count = warinfo.guild_war_successive_lose_count;
	}

};
