using System;
using System.Collections.Generic;
using WebPacket;

/// <summary>
/// The level of one skill of one card, as the server keeps it.
/// </summary>
[Serializable]
public class NCardSkillInfo
{
	public ulong card_seq;
	public uint skill_index;
	public byte skill_level = 1;

	public NCardSkillInfo()
	{
	}

	public NCardSkillInfo(NCardSkillInfo rObject)
	{
		card_seq = rObject.card_seq;
		skill_index = rObject.skill_index;
		skill_level = rObject.skill_level;
	}

	public static NCardSkillInfo ConvertToNCardSkillInfo(NetCardSkillInfo netInfo)
	{
		if (netInfo == null)
			return null;

		NCardSkillInfo info = new NCardSkillInfo();
		info.card_seq = (ulong)netInfo.card_seq;
		info.skill_index = (uint)netInfo.skill_index;
		info.skill_level = (byte)netInfo.skill_level;
		return info;
	}

	/// <summary>
	/// Null entries are left out; a null list gives an empty one.
	/// </summary>
	public static List<NCardSkillInfo> ConvertToList(List<NetCardSkillInfo> netList)
	{
		List<NCardSkillInfo> list = new List<NCardSkillInfo>();
		if (netList == null)
			return list;

		foreach (NetCardSkillInfo netInfo in netList)
		{
			if (netInfo == null)
				continue;

			list.Add(ConvertToNCardSkillInfo(netInfo));
		}
		return list;
	}
}
