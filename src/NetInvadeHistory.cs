using System;
using ProtoBuf;

/// <summary>
/// One invasion in the player's log: who, when, how far it got and the gold ore taken.
/// </summary>
[Serializable, ProtoContract(Name = @"NetInvadeHistory")]
public class NetInvadeHistory
{
	[ProtoMember(1, IsRequired = false, Name = @"history_seq", DataFormat = DataFormat.FixedSize)]
	public ulong history_seq = default(ulong);

	/// <summary>
	/// 0 when the player was invaded, 1 for a revenge.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"invade_type", DataFormat = DataFormat.TwosComplement)]
	public byte invade_type = default(byte);

	/// <summary>
	/// 1 once revenge was taken.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"is_revenge", DataFormat = DataFormat.TwosComplement)]
	public byte is_revenge = default(byte);

	[ProtoMember(4, IsRequired = false, Name = @"clear_step", DataFormat = DataFormat.TwosComplement)]
	public byte clear_step = default(byte);

	[ProtoMember(5, IsRequired = false, Name = @"invade_gold_ore", DataFormat = DataFormat.TwosComplement)]
	public uint invade_gold_ore = default(uint);

	[ProtoMember(6, IsRequired = false, Name = @"target_nick_name", DataFormat = DataFormat.Default)]
	public string target_nick_name = default(string);

	[ProtoMember(7, IsRequired = false, Name = @"target_guild_name", DataFormat = DataFormat.Default)]
	public string target_guild_name = default(string);

	[ProtoMember(8, IsRequired = false, Name = @"target_master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint target_master_card_index = default(uint);

	[ProtoMember(9, IsRequired = false, Name = @"reg_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime reg_dt = default(DateTime);
}
