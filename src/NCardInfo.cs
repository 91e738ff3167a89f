using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using WebPacket;

/// <summary>
/// The stored state of one card (hero): growth, troop placements, skills, equipped items and the
/// period of a time-limited card. NCardInstance builds everything else from it.
/// </summary>
[Serializable]
public class NCardInfo
{
	public ulong user_seq;
	public ulong card_seq;
	public uint card_index;
	public uint card_exp;
	public uint card_enhance_point;
	public byte card_promotion;						// 승급
	public byte card_transcendence;					// 초월
	public uint card_heir_level;					// 계승 레벨
	public uint card_heir_point;					// 계승 포인트
	public uint costume_index;

	public ObscuredByte card_guild_troop;			// 길드 부대 파견
	public ObscuredByte card_guild_training;		// 길드 훈련
	public ObscuredByte is_lock;
	public ObscuredByte is_mercenary;

	public List<NetCardTroopInfo> card_troop_info = new List<NetCardTroopInfo>();
	public List<NCardSkillInfo> card_skill_info = new List<NCardSkillInfo>();
	public List<NItemInfo> equip_items = new List<NItemInfo>();

	public NItemExpireType expire_type = NItemExpireType.None;
	public DateTime expire_date;
	public DateTime reg_date;

	// 시련의 길
	public ushort road_trial_enter_day;
	public byte road_trial_hp_rate = 100;
	public byte road_trial_mp_rate = 100;

	public NCardInfo()
	{
	}

	public NCardInfo(int cardIndex)
	{
		card_index = (uint)cardIndex;
	}

	public NCardInfo(uint cardIndex)
	{
		card_index = cardIndex;
	}

	/// <summary>
	/// A deep copy: the lists and their entries are new, so the copy can change without touching
	/// the source.
	/// </summary>
	public NCardInfo(NCardInfo rObject)
	{
		user_seq = rObject.user_seq;
		card_seq = rObject.card_seq;
		card_index = rObject.card_index;
		card_exp = rObject.card_exp;
		card_enhance_point = rObject.card_enhance_point;
		card_promotion = rObject.card_promotion;
		card_transcendence = rObject.card_transcendence;
		card_heir_level = rObject.card_heir_level;
		card_heir_point = rObject.card_heir_point;
		costume_index = rObject.costume_index;
		card_guild_troop = rObject.card_guild_troop;
		card_guild_training = rObject.card_guild_training;
		is_lock = rObject.is_lock;
		is_mercenary = rObject.is_mercenary;
		expire_type = rObject.expire_type;
		expire_date = rObject.expire_date;
		reg_date = rObject.reg_date;
		road_trial_enter_day = rObject.road_trial_enter_day;
		road_trial_hp_rate = rObject.road_trial_hp_rate;
		road_trial_mp_rate = rObject.road_trial_mp_rate;

		if (rObject.card_troop_info != null)
		{
			card_troop_info = new List<NetCardTroopInfo>();
			foreach (NetCardTroopInfo troop in rObject.card_troop_info)
			{
				if (troop != null)
					card_troop_info.Add(new NetCardTroopInfo(troop));
			}
		}

		if (rObject.card_skill_info != null)
		{
			card_skill_info = new List<NCardSkillInfo>();
			foreach (NCardSkillInfo skill in rObject.card_skill_info)
			{
				if (skill != null)
					card_skill_info.Add(new NCardSkillInfo(skill));
			}
		}

		if (rObject.equip_items != null)
		{
			equip_items = new List<NItemInfo>();
			foreach (NItemInfo item in rObject.equip_items)
			{
				if (item != null)
					equip_items.Add(new NItemInfo(item));
			}
		}
	}

	public static NCardInfo ConverToNCardInfo(NetCardInfo netInfo)
	{
		if (netInfo == null)
			return null;

		NCardInfo info = new NCardInfo((uint)netInfo.card_index);
		info.user_seq = (ulong)netInfo.user_seq;
		info.card_seq = (ulong)netInfo.card_seq;
		info.card_exp = (uint)netInfo.card_exp;
		info.card_enhance_point = (uint)netInfo.card_enhance_point;
		info.card_promotion = (byte)netInfo.card_promotion;
		info.card_transcendence = (byte)netInfo.card_transcendence;
		info.card_heir_level = (uint)netInfo.card_heir_level;
		info.card_heir_point = (uint)netInfo.card_heir_point;
		info.costume_index = (uint)netInfo.costume_index;
		info.card_guild_troop = (byte)netInfo.card_guild_troop;
		info.card_guild_training = (byte)netInfo.card_guild_training;
		info.is_lock = (byte)netInfo.is_lock;
		info.is_mercenary = (byte)netInfo.is_mercenary;
		info.expire_type = netInfo.expire_type;
		info.expire_date = netInfo.expire_date;
		info.reg_date = netInfo.reg_date;
		info.road_trial_enter_day = (ushort)netInfo.road_trial_enter_day;
		info.road_trial_hp_rate = (byte)netInfo.road_trial_hp_rate;
		info.road_trial_mp_rate = (byte)netInfo.road_trial_mp_rate;

		if (netInfo.card_troop_info != null)
		{
			foreach (NetCardTroopInfo troop in netInfo.card_troop_info)
			{
				if (troop != null)
					info.card_troop_info.Add(new NetCardTroopInfo(troop));
			}
		}

		return info;
	}

	#region Skill
	public NCardSkillInfo GetNetSkillInfo(int skillIndex)
	{
		if (card_skill_info == null)
			return null;

		return card_skill_info.Find(s => s != null && s.skill_index == skillIndex);
	}

	/// <summary>
	/// A record for a skill already held replaces the old one.
	/// </summary>
	public void AddNetSkillInfo(NCardSkillInfo skillInfo)
	{
		if (skillInfo == null)
			return;

		if (card_skill_info == null)
			card_skill_info = new List<NCardSkillInfo>();

		card_skill_info.RemoveAll(s => s == null || s.skill_index == skillInfo.skill_index);
		card_skill_info.Add(skillInfo);
	}

	public void RemoveNetSkillInfo(int skillIndex)
	{
		if (card_skill_info == null)
			return;

		card_skill_info.RemoveAll(s => s == null || s.skill_index == skillIndex);
	}

	/// <summary>
	/// A skill with no record gets one at the given level.
	/// </summary>
	public void SetSkillLevel(int skillIndex, int skillLevel)
	{
		NCardSkillInfo skillInfo = GetNetSkillInfo(skillIndex);
		if (skillInfo == null)
		{
			skillInfo = new NCardSkillInfo();
			skillInfo.card_seq = card_seq;
			skillInfo.skill_index = (uint)skillIndex;
			AddNetSkillInfo(skillInfo);
		}
		skillInfo.skill_level = (byte)skillLevel;
	}
	#endregion

	#region Troop
	public bool Exist_Card_troop_info()
	{
		return card_troop_info != null && card_troop_info.Exists(s => s != null && s.troop_type != TroopType.Troop_None);
	}

	/// <summary>
	/// True when the card is placed in any squad of any troop, the guild gate included.
	/// </summary>
	public bool InTroopCheck()
	{
		if (card_troop_info == null)
			return false;

		return card_troop_info.Exists(s => s != null && s.troop_type != TroopType.Troop_None && s.troop_no > NTroopsNo.TroopsNo_None);
	}

	/// <summary>
	/// The first placement in this troop, whatever the squad.
	/// </summary>
	public NetCardTroopInfo FindCardTroopInfo(TroopType troopType)
	{
		if (card_troop_info == null)
			return null;

		return card_troop_info.Find(s => s != null && s.troop_type == troopType);
	}

	public NetCardTroopInfo FindCardTroopInfo(TroopType troopType, NTroopsNo troopsNo)
	{
		if (card_troop_info == null)
			return null;

		return card_troop_info.Find(s => s != null && s.troop_type == troopType && s.troop_no == troopsNo);
	}

	public void RemoveCardTroopInfo(TroopType troopType)
	{
		if (card_troop_info == null)
			return;

		card_troop_info.RemoveAll(s => s == null || s.troop_type == troopType);
	}

	public void RemoveCardTroopInfo(TroopType troopType, NTroopsNo troopsNo)
	{
		if (card_troop_info == null)
			return;

		card_troop_info.RemoveAll(s => s == null || (s.troop_type == troopType && s.troop_no == troopsNo));
	}

	/// <summary>
	/// The squad of the first placement in this troop; TroopsNo_None when the card is not in it.
	/// </summary>
	public NTroopsNo GetTroopNo(TroopType troopType)
	{
		NetCardTroopInfo troopInfo = FindCardTroopInfo(troopType);
		return troopInfo != null ? troopInfo.troop_no : NTroopsNo.TroopsNo_None;
	}

	/// <summary>
	/// The given squad when the card is placed in it, otherwise TroopsNo_None.
	/// </summary>
	public NTroopsNo GetTroopNo(TroopType troopType, NTroopsNo troopsNo)
	{
		NetCardTroopInfo troopInfo = FindCardTroopInfo(troopType, troopsNo);
		return troopInfo != null ? troopInfo.troop_no : NTroopsNo.TroopsNo_None;
	}

	/// <summary>
	/// Moves the card's placement in this troop to another squad, keeping its slot; a card not in
	/// the troop gets a placement with no slot yet.
	/// </summary>
	public void SetTroopNo(TroopType troopType, NTroopsNo troopsNo)
	{
		NetCardTroopInfo troopInfo = FindCardTroopInfo(troopType);
		if (troopInfo == null)
		{
			troopInfo = new NetCardTroopInfo();
			troopInfo.troop_type = troopType;
			if (card_troop_info == null)
				card_troop_info = new List<NetCardTroopInfo>();
			card_troop_info.Add(troopInfo);
		}
		troopInfo.troop_no = troopsNo;
	}

	/// <summary>
	/// The slot of the first placement in this troop, 0 when the card is not in it.
	/// </summary>
	public byte GetDeckSlotPos(TroopType troopType)
	{
		NetCardTroopInfo troopInfo = FindCardTroopInfo(troopType);
		return troopInfo != null ? troopInfo.troop_slot : (byte)0;
	}

	public byte GetDeckSlotPos(TroopType troopType, NTroopsNo troopsNo)
	{
		NetCardTroopInfo troopInfo = FindCardTroopInfo(troopType, troopsNo);
		return troopInfo != null ? troopInfo.troop_slot : (byte)0;
	}

	/// <summary>
	/// Places the card in the slot of that squad, adding the placement when missing.
	/// </summary>
	public void SetDeckSlotPos(TroopType troopType, NTroopsNo troopsNo, byte slot)
	{
		NetCardTroopInfo troopInfo = FindCardTroopInfo(troopType, troopsNo);
		if (troopInfo == null)
		{
			troopInfo = new NetCardTroopInfo();
			troopInfo.troop_type = troopType;
			troopInfo.troop_no = troopsNo;
			if (card_troop_info == null)
				card_troop_info = new List<NetCardTroopInfo>();
			card_troop_info.Add(troopInfo);
		}
		troopInfo.troop_slot = slot;
	}
	#endregion
}
