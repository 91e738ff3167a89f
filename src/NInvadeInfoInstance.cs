/*
 * Holds one player's invade profile: master card, troops, names, skills, gold ore, formations with
 * their levels, and the weapon and weapon-to-troop lists. GetFormation and GetFormationLevel map
 * troop numbers and formation types to the stored fields, with defaults.
 * CreateDefenceToolCardInstance builds a card for the weapon placed in a troop slot, evolved to
 * the owned weapon's evolve step. GetDeckWeaponList filters the placements by troop.
 */
using System;
using System.Collections.Generic;

public class NInvadeInfoInstance
{
    public NCardInstance	 m_MasterInst		= null;
    public NTroopDic         m_TroopDic         = null;
    public ulong             m_UserSeq          = 0;
    public string            m_Nick_name        = string.Empty;
    public string            m_Last_Nick_name   = string.Empty;
    public uint              m_UserExp          = 0;
    public uint              m_UserSkill        = 0;
    public uint              m_UserSpecialSkill = 0;
    public string            m_Guild_name       = string.Empty;

	public List<NetGuildSkillSimpleInfo> m_GuildSkillInfoList = null;

    // 보유광물량;
    public  uint             m_GoldOreCount   = 0;
    public  NFormationType   m_Fmt_1          = 0;
    public  NFormationType   m_Fmt_2          = 0;
    public  NFormationType   m_Fmt_3          = 0;

	public byte m_Fmt_32_level;
	public byte m_Fmt_23_level;
	public byte m_Fmt_41_level;
	public byte m_Fmt_14_level;


    // 점령 무기 리스트.
    List<NetInvadeWeapon>        m_WeaponList       = null;
    public List<NetInvadeWeapon> WeaponList
    {
        set { m_WeaponList = value; }
        get { return m_WeaponList;  }
    }

    List<NetInvadeWeaponTroop>        m_WeaponTroopList = null;
    public List<NetInvadeWeaponTroop> WeaponTroopList
    {
        set { m_WeaponTroopList = value; }
        get { return m_WeaponTroopList; }
    }

    public NInvadeInfoInstance()
    {
        // The troop dictionary is created here, so Clear can empty it without a null check.
        m_TroopDic = new NTroopDic();
    }

    /// <summary>
    /// Resets only the troop dictionary, names, exp and skills; the master card, user seq, gold
    /// ore, formations, formation levels, guild skills and weapon lists keep their values.
    /// </summary>
    public void Clear()
    {
        m_TroopDic.Clear();
        m_Nick_name = string.Empty;
        m_Last_Nick_name = string.Empty;
        m_UserExp = 0;
        m_Guild_name = string.Empty;
        m_UserSkill = 0;
        m_UserSpecialSkill = 0;
    }

    // 이 정보가 실재하는 정보인가?
    public bool ExistMatchInfo()
    {
        // A record counts as a real match only when a nickname is present; a null or empty name
        // means none.
        if (string.IsNullOrEmpty(m_Nick_name))
        {
            return false;
        }

        return true;
    }

    // 포메이션.
    public NFormationType GetFormation(NTroopsNo troopsNo)
    {
        // A troop number outside the three cases, or a stored FormationType_None, yields
        // FormationType_32.
        NFormationType ret = NFormationType.FormationType_32;

        switch (troopsNo)
        {
            case NTroopsNo.TroopsNo_1: ret = m_Fmt_1; break;
            case NTroopsNo.TroopsNo_2: ret = m_Fmt_2; break;
            case NTroopsNo.TroopsNo_3: ret = m_Fmt_3; break;
        }

        if (ret == NFormationType.FormationType_None)
        {
            ret = NFormationType.FormationType_32;
        }
        return ret;
    }

	// 포메이션 레벨.
	public byte GetFormationLevel(NFormationType fmt)
	{
		// Formation types without a level field, including None, return 0.
		byte ret = 0;

		switch (fmt)
		{
		case NFormationType.FormationType_32: ret = m_Fmt_32_level; break;
		case NFormationType.FormationType_23: ret = m_Fmt_23_level; break;
		case NFormationType.FormationType_41: ret = m_Fmt_41_level; break;
		case NFormationType.FormationType_14: ret = m_Fmt_14_level; break;
		}

		return ret;
	}


	public NCardInstance CreateDefenceToolCardInstance( NTroopsNo troopsNo, byte slot)
	{
        if (m_WeaponTroopList == null)
        {
            return null;
        }

        for (int i=0; i<m_WeaponTroopList.Count; i++)
        {
            NetInvadeWeaponTroop invadeWeaponTroop = m_WeaponTroopList[i];

            if (invadeWeaponTroop == null)
            {
                continue;
            }

            // Only the first placement matching both troop and slot is used; if its tool data is
            // missing, the loop stops and null is returned.
            if (invadeWeaponTroop.troop_num == (int)troopsNo && invadeWeaponTroop.troop_slot == slot)
            {
                NInvadeDefenceToolData toolData = NDataManager.sm_Instance.FindInvadeDefenceToolData((int)invadeWeaponTroop.weapon_idx);

                if (toolData != null)
                {
                    NetInvadeWeapon equipWeapon = null;

                    if (WeaponList != null)
                    {
                        // The owned weapon is matched by weapon_idx, so the first entry with that
                        // index supplies evolve, level and enhance.
                        equipWeapon = WeaponList.Find(s => s.weapon_idx == invadeWeaponTroop.weapon_idx);
                    }

                    int equipWeaponGroup = toolData.CardGroup;
                    NCardData equipWeaponCardData = null;

                    // With an owned weapon, the card index is offset by its evolve: base index
                    // 5000 with evolve 2 looks up 5002. If that card is in a different group than
                    // the tool, the base card is used instead.
                    if (equipWeapon != null)
                    {
                        // 진화한 단계.
                        equipWeaponCardData = NDataManager.sm_Instance.FindCardData( toolData.m_CardIndex + (int)equipWeapon.evolve);

                        // 그룹이 다르면 진화하지 않은 카드.
                        if (equipWeaponCardData != null && equipWeaponCardData.m_CardGroup != equipWeaponGroup)
                        {
                            equipWeaponCardData = toolData.CardData;
                        }
                    }

                    // 무기 장착 X면 진화하지 않은 단계(default).
                    if (equipWeaponCardData == null)
                    {
                        equipWeaponCardData = toolData.CardData;
                    }


                    NCardInstance instance = new NCardInstance(equipWeaponCardData);

                    if (instance != null)
                    {
                        // Card_Seq is a random value from 0 to 32766 plus the slot. The deck
                        // position is slot plus 3, so slot 0 lands at position 3.
                        instance.Card_Seq = (ulong)UnityEngine.Random.Range(0, 32767) + slot;
                        instance.SetDeckSlotPos(TroopType.Troop_Invade, troopsNo, (byte)(slot + 3));

                        // Level and enhance come from the owned weapon; without one, the card
                        // keeps the defaults from its card data.
                        if (equipWeapon != null)
                        {
                            instance.Level = equipWeapon.lv;
                            instance.SetEnchance( equipWeapon.enhance );
                        }

                        return instance;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        return null;
	}
	
	/// <summary>
	/// Placements are matched by troop_num only and null entries are skipped; a null placement list
	/// gives an empty list, not null.
	/// </summary>
	public List<NetInvadeWeaponTroop> GetDeckWeaponList(TroopType troopType, NTroopsNo troopsNo)
	{
		List<NetInvadeWeaponTroop> list = new List<NetInvadeWeaponTroop>();

		if( m_WeaponTroopList == null )
		{
			return list;
		}

		foreach( NetInvadeWeaponTroop element in m_WeaponTroopList )
		{
			if( element != null && element.troop_num == (int)troopsNo )
			{
				list.Add(element);
			}
		}

		return list;
	}
}
