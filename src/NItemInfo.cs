using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using WebPacket;

/// <summary>
/// The stored state of one item stack: which item, how many, its growth, the card wearing it and
/// the period of a time-limited item. NItemInstance builds everything else from it.
/// </summary>
[Serializable]
public class NItemInfo
{
	public ulong item_seq;
	public uint item_index;
	public ushort item_count = 1;
	public ObscuredUInt item_enhance_point;				// 강화 포인트
	public ObscuredUInt item_amp_point;					// 증폭(진화) 단계
	public ulong card_seq;								// 장착한 카드, 0은 미장착
	public byte is_lock;
	public byte tradableCount;							// 남은 거래 가능 횟수
	public List<NetItemBuffInfo> buffs;					// 각성으로 붙은 옵션

	public NItemExpireType expire_type = NItemExpireType.None;
	public DateTime expire_date;
	public DateTime reg_date;

	public NItemInfo()
	{
	}

	/// <summary>
	/// The buff list is copied, its entries are shared.
	/// </summary>
	public NItemInfo(NItemInfo rObject)
	{
		item_seq = rObject.item_seq;
		item_index = rObject.item_index;
		item_count = rObject.item_count;
		item_enhance_point = rObject.item_enhance_point;
		item_amp_point = rObject.item_amp_point;
		card_seq = rObject.card_seq;
		is_lock = rObject.is_lock;
		tradableCount = rObject.tradableCount;
		buffs = rObject.buffs != null ? new List<NetItemBuffInfo>(rObject.buffs) : null;
		expire_type = rObject.expire_type;
		expire_date = rObject.expire_date;
		reg_date = rObject.reg_date;
	}

	public static NItemInfo ConverToNItemInfo(NetItemInfo netInfo)
	{
		if (netInfo == null)
			return null;

		NItemInfo info = new NItemInfo();
		info.item_seq = (ulong)netInfo.item_seq;
		info.item_index = (uint)netInfo.item_index;
		info.item_count = (ushort)netInfo.item_count;
		info.item_enhance_point = (uint)netInfo.item_enhance_point;
		info.item_amp_point = (uint)netInfo.item_amp_point;
		info.card_seq = (ulong)netInfo.card_seq;
		info.is_lock = (byte)netInfo.is_lock;
		info.tradableCount = (byte)netInfo.tradableCount;
		info.buffs = netInfo.buffs;
		info.expire_type = netInfo.expire_type;
		info.expire_date = netInfo.expire_date;
		info.reg_date = netInfo.reg_date;
		return info;
	}

	/// <summary>
	/// Null entries are left out; a null list gives an empty one.
	/// </summary>
	public static List<NItemInfo> ConverToNItemInfoList(List<NetItemInfo> netList)
	{
		List<NItemInfo> list = new List<NItemInfo>();
		if (netList == null)
			return list;

		foreach (NetItemInfo netInfo in netList)
		{
			if (netInfo == null)
				continue;

			list.Add(ConverToNItemInfo(netInfo));
		}
		return list;
	}

	/// <summary>
	/// The item in the server's form, as a trade listing carries it.
	/// </summary>
	public NetItemInfo ToNetItemInfo()
	{
		NetItemInfo netInfo = new NetItemInfo();
		netInfo.item_seq = item_seq;
		netInfo.item_index = item_index;
		netInfo.item_count = item_count;
		netInfo.item_enhance_point = (uint)item_enhance_point;
		netInfo.item_amp_point = (uint)item_amp_point;
		netInfo.card_seq = card_seq;
		netInfo.is_lock = is_lock;
		netInfo.tradableCount = tradableCount;
		netInfo.buffs = buffs != null ? new List<NetItemBuffInfo>(buffs) : null;
		netInfo.expire_type = expire_type;
		netInfo.expire_date = expire_date;
		netInfo.reg_date = reg_date;
		return netInfo;
	}
}
