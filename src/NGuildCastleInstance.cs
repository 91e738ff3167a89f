/*
 * Holds one guild castle's guild-war state: a NetGuildCastleInfo record for four gates, a troop
 * dictionary with the defending decks, and a per-formation level table. The gate accessors map
 * GateDoor, GateWall, GateTower and GateRoom onto the numbered castle_gate_1..4 fields. The
 * formation accessors map gate values 1 to 4 onto gate_1..4_formation. HP and level reads fall
 * back to fixed defaults when the record is missing or the gate is unmapped, and writes to an
 * unmapped gate are dropped. The simple troop list inside the record is edited in place, keyed by
 * troop number and slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//--------------------------------------------------------
/// <summary>
/// 길드 성 객체 데이터 (길드전)
/// </summary>
public class NGuildCastleInstance 
{
    /// <summary>
    /// Stays null only when a null record is passed to the second constructor or to
    /// SetNetGuildCastleInfo; the gate HP and level methods check for that.
    /// </summary>
    private NetGuildCastleInfo _BaseInfo = null;

    /// <summary>
    /// Chains to the record-taking constructor, which builds a dictionary and a 9-entry level
    /// array. This body then replaces both, so a default instance ends with a fresh NTroopDic and
    /// only 4 formation-level slots (types 1 to 4).
    /// </summary>
    public NGuildCastleInstance() : this(new NetGuildCastleInfo())
    {
        m_TroopDic = new NTroopDic();

        m_TroopFmtLevel = new Byte[4];
    }
    public NGuildCastleInstance(NetGuildCastleInfo baseInfo)
    {
        SetNetGuildCastleInfo(baseInfo);

        m_TroopDic = new NTroopDic();

        // Nine slots hold levels for formation type values 1 through 9, indexed by value minus
        // one.
        m_TroopFmtLevel = new Byte[9];

    }

    #region 멤버 변수
    public NetGuildCastleInfo BaseInfo { get { return _BaseInfo; } }

    protected NTroopDic m_TroopDic;
    public NTroopDic TroopDic { get { return m_TroopDic; } }

    /// <summary>
    /// Becomes true once a non-null record arrives and is not reset here, even if null is set
    /// later.
    /// </summary>
    protected bool m_RecvCastleInfo;
    public bool RecvCastleInfo { get { return m_RecvCastleInfo; } }

    protected Byte[] m_TroopFmtLevel;
    #endregion
    /// <summary>
    /// Keeps the caller's record by reference, so later gate and troop edits write into that same
    /// NetGuildCastleInfo object.
    /// </summary>
    public void SetNetGuildCastleInfo(NetGuildCastleInfo net)
    {
        _BaseInfo = net;
        if (net != null)
            m_RecvCastleInfo = true;
    }

    /// <summary>
    /// Scans indices 1 to 4 cast to NGuildGate and returns the first with HP above zero. For
    /// example, with gate 1 at 0 HP and gate 2 at 500, it returns 2. Returns 0 when all four are
    /// down or no record is set.
    /// </summary>
    public int GetAttackEnableGateIdx()
    {
        for (int i = 1; i < 5; ++i)
        {
            if (GetGateHP((NGuildGate)i) > 0)
                return i;
        }
        return 0;
    }


    public string GetCastleName()
    {
        return string.Empty;
    }

    public long GetGateHP(NGuildGate index)
    {
        if (BaseInfo == null)
            return 0;

        // Unmapped gate values fall through and return 0, the same as a missing record.
        switch (index)
        {
            case NGuildGate.GateDoor:
                return BaseInfo.castle_gate_1_current_hp;
            case NGuildGate.GateWall:
                return BaseInfo.castle_gate_2_current_hp;
            case NGuildGate.GateTower:
                return BaseInfo.castle_gate_3_current_hp;
            case NGuildGate.GateRoom:
                return BaseInfo.castle_gate_4_current_hp;
        }

        return 0;
    }

    public void SetGateHp(NGuildGate index, long hp)
    {
        if (BaseInfo == null)
            return;

        // Clamps into 0..max before storing: with a max of 1000, 1500 is stored as 1000 and -20 as
        // 0. For an unmapped gate the max is 0, so the value becomes 0 and the switch below stores
        // nothing.
        if (hp < 0)   
            hp = 0;
        if (hp > GetGateHPMax(index))
            hp = GetGateHPMax(index);

        switch (index)
        {
            case NGuildGate.GateDoor:
                BaseInfo.castle_gate_1_current_hp = hp;
                break;
            case NGuildGate.GateWall:
                BaseInfo.castle_gate_2_current_hp = hp;
                break;
            case NGuildGate.GateTower:
                BaseInfo.castle_gate_3_current_hp = hp;
                break;
            case NGuildGate.GateRoom:
                BaseInfo.castle_gate_4_current_hp = hp;
                break;
        }
    }

    public long GetGateHPMax(NGuildGate index)
    {
        if (BaseInfo == null)
            return 0;

        switch (index)
        {
            case NGuildGate.GateDoor:
                return BaseInfo.castle_gate_1_max_hp;
            case NGuildGate.GateWall:
                return BaseInfo.castle_gate_2_max_hp;
            case NGuildGate.GateTower:
                return BaseInfo.castle_gate_3_max_hp;
            case NGuildGate.GateRoom:
                return BaseInfo.castle_gate_4_max_hp;
        }
        return 0;
    }

    public int GetGateLevel(NGuildGate index)
    {
        // Level defaults to 1, not 0, both without a record and for unmapped gates.
        if (BaseInfo == null)
            return 1;

        switch (index)
        {
            case NGuildGate.GateDoor:
                return (int)BaseInfo.castle_gate_1_level;

            case NGuildGate.GateWall:
                return (int)BaseInfo.castle_gate_2_level;

            case NGuildGate.GateTower:
                return (int)BaseInfo.castle_gate_3_level;

            case NGuildGate.GateRoom:
                return (int)BaseInfo.castle_gate_4_level;
        }

        return 1;
    }

    public NCardInstance[] GetDeckList(NGuildGate gate)
    {
        // The gate value is reused directly as the troop number inside the Troop_GuildGate troop
        // type.
        return m_TroopDic.GetDeckCardArray(TroopType.Troop_GuildGate, (NTroopsNo)gate);
    }

    public NFormationType GetDeckCampType(NGuildGate gate)
    {
        // Unlike the HP and level accessors, this one does not check for a missing record; gates
        // outside 1 to 4 yield FormationType_32.
        switch ((Int32)gate)
        {
            case 1:
                return BaseInfo.gate_1_formation;
            case 2:
                return BaseInfo.gate_2_formation;
            case 3:
                return BaseInfo.gate_3_formation;
            case 4:
                return BaseInfo.gate_4_formation;
        }

        return NFormationType.FormationType_32;
    }

    public void SetDeckCampType(NGuildGate gate, NFormationType eType)
    {
        switch ((Int32)gate)
        {
            case 1:
                BaseInfo.gate_1_formation = eType;
                break;
            case 2:
                BaseInfo.gate_2_formation = eType;
                break;
            case 3:
                BaseInfo.gate_3_formation = eType;
                break;
            case 4:
                BaseInfo.gate_4_formation = eType;
                break;
        }
    }

    // 진형 레벨
    public Byte GetDeckCampLevel(NFormationType eType)
    {
        // The formation value minus one is the array index, so value 3 reads slot 2. Values
        // outside the array, including 0, return level 1.
        Int32 nIndex = (Int32)eType - 1;
        if (nIndex >= 0 && nIndex < m_TroopFmtLevel.Length)
            return m_TroopFmtLevel[nIndex];
        return 1;
    }

    public void SetDeckCampLevel(NFormationType eType,byte level)
    {
        Int32 nIndex = (Int32)eType - 1;
        // Out-of-range formation types are ignored without error.
        if (nIndex >= 0 && nIndex < m_TroopFmtLevel.Length)
            m_TroopFmtLevel[nIndex] = level;
    }

    public void RemoveTroopSimple(NTroopsNo troopsNo)
    {
        if (_BaseInfo != null && _BaseInfo.guild_troop_simple_list != null)
        {
            // Matches are collected first and removed afterwards, so the list is not changed while
            // FindAll walks it. Every entry with this troop number goes, across all slots.
            List<NetGuildTroopSimpleInfo> removeList = _BaseInfo.guild_troop_simple_list.FindAll(s => s.troop_num == troopsNo);
            for (int i = 0; i < removeList.Count; ++i)
                _BaseInfo.guild_troop_simple_list.Remove(removeList[i]);
        }
    }

    public void UpdateTroopSimple(NTroopsNo troopsNo, byte slot, Int32 cardIndex, UInt64 card_seq)
    {
        if (_BaseInfo != null && _BaseInfo.guild_troop_simple_list != null)
        {
            // Find returns only the first entry for this troop number and slot.
            NetGuildTroopSimpleInfo guildTroopInfo = _BaseInfo.guild_troop_simple_list.Find(s=>s.troop_num == troopsNo && s.troop_slot_pos == slot);
            // 캐릭터 있는 경우
            if (cardIndex > 0)
            {
                if (guildTroopInfo != null)
                {
                    // An existing slot takes the new card index and card_seq.
                    guildTroopInfo.card_index = (uint)cardIndex;
                    guildTroopInfo.card_seq = card_seq;
                }
                else
                {
                    // No entry exists for this slot yet, so a new one is appended with the given
                    // troop, slot, card index and card_seq.
                    NetGuildTroopSimpleInfo newInfo = new NetGuildTroopSimpleInfo();
                    newInfo.troop_num = troopsNo;
                    newInfo.troop_slot_pos = slot;
                    newInfo.card_index = (uint)cardIndex;
                    newInfo.card_seq = card_seq;
                    _BaseInfo.guild_troop_simple_list.Add(newInfo);
                }
            }
            // 빈 슬롯
            else
            {
                // A cardIndex of 0 or below marks the slot empty and removes its entry if present.
                if (guildTroopInfo != null)
                {
                    _BaseInfo.guild_troop_simple_list.Remove(guildTroopInfo);
                }
            }
        }
    }
};
