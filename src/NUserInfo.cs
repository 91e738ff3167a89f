using System;
using CodeStage.AntiCheat.ObscuredTypes;
using WebPacket;

/// <summary>
/// The stored state of the user's account: name, exp, the wealth counts, inventory sizes and the
/// times the refilling wealth was last charged. NUserInstance reads and writes it.
/// </summary>
[Serializable]
public class NUserInfo
{
	public string nick_name = string.Empty;
	public ObscuredUInt user_exp;
	public DateTime birthday;

	public ObscuredUInt user_skill;					// 사용중인 지휘소 스킬
	public ObscuredUInt user_special_skill;

	// 재화
	public ObscuredUInt gold;
	public ObscuredUInt ruby;
	public ObscuredUInt diamond;
	public ObscuredUInt crystal;
	public ObscuredUInt dagger;
	public ObscuredUInt skull;
	public ObscuredUInt light_key;
	public ObscuredUInt trophy;
	public ObscuredUInt daily;
	public ObscuredUInt honor;
	public ObscuredUInt scales;
	public ObscuredUInt flag;
	public ObscuredUInt mileage;
	public ObscuredUInt seal;

	public ObscuredUInt card_inven_max_count;
	public ObscuredUInt item_inven_max_count;

	public uint highest_clear_advstage_index;		// 최고 클리어 모험 스테이지

	public DateTime stamina_update_time;			// 크리스탈 충전 시간
	public DateTime dagger_update_time;				// 단검 충전 시간
	public DateTime skull_update_time;				// 해골 충전 시간
	public DateTime support_gold_time;				// 길드 지원금 받은 시간

	public static NUserInfo ConverToNUserInfo(NetUserInfo netInfo)
	{
		if (netInfo == null)
			return null;

		NUserInfo info = new NUserInfo();
		info.nick_name = netInfo.nick_name;
		info.user_exp = (uint)netInfo.user_exp;
		info.birthday = netInfo.birthday;
		info.user_skill = (uint)netInfo.user_skill;
		info.user_special_skill = (uint)netInfo.user_special_skill;
		info.gold = (uint)netInfo.gold;
		info.ruby = (uint)netInfo.ruby;
		info.diamond = (uint)netInfo.diamond;
		info.crystal = (uint)netInfo.crystal;
		info.dagger = (uint)netInfo.dagger;
		info.skull = (uint)netInfo.skull;
		info.light_key = (uint)netInfo.light_key;
		info.trophy = (uint)netInfo.trophy;
		info.daily = (uint)netInfo.daily;
		info.honor = (uint)netInfo.honor;
		info.scales = (uint)netInfo.scales;
		info.flag = (uint)netInfo.flag;
		info.mileage = (uint)netInfo.mileage;
		info.seal = (uint)netInfo.seal;
		info.card_inven_max_count = (uint)netInfo.card_inven_max_count;
		info.item_inven_max_count = (uint)netInfo.item_inven_max_count;
		info.highest_clear_advstage_index = (uint)netInfo.highest_clear_advstage_index;
		info.stamina_update_time = netInfo.stamina_update_time;
		info.dagger_update_time = netInfo.dagger_update_time;
		info.skull_update_time = netInfo.skull_update_time;
		info.support_gold_time = netInfo.support_gold_time;
		return info;
	}
}
