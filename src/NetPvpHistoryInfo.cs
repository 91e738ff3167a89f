using System;
using ProtoBuf;

/// <summary>
/// One PvP match in the player's history, seen from the player's side against the target (t_).
/// </summary>
[Serializable, ProtoContract(Name = @"NetPvpHistoryInfo")]
public class NetPvpHistoryInfo
{
	/// <summary>
	/// 0 when the player attacked, 1 when the player defended.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
	public byte type = default(byte);

	[ProtoMember(2, IsRequired = false, Name = @"gameresult", DataFormat = DataFormat.TwosComplement)]
	public NGameResult gameresult = default(NGameResult);

	[ProtoMember(3, IsRequired = false, Name = @"get_lp_point", DataFormat = DataFormat.TwosComplement)]
	public int get_lp_point = default(int);

	[ProtoMember(4, IsRequired = false, Name = @"t_user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong t_user_seq = default(ulong);

	[ProtoMember(5, IsRequired = false, Name = @"t_nick_name", DataFormat = DataFormat.Default)]
	public string t_nick_name = default(string);

	[ProtoMember(6, IsRequired = false, Name = @"t_guild_name", DataFormat = DataFormat.Default)]
	public string t_guild_name = default(string);

	[ProtoMember(7, IsRequired = false, Name = @"t_lp_point", DataFormat = DataFormat.TwosComplement)]
	public uint t_lp_point = default(uint);

	[ProtoMember(8, IsRequired = false, Name = @"t_master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint t_master_card_index = default(uint);
}
