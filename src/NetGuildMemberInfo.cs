/*
 * Describes one guild member as a protobuf-net message: identity and level, guild grade,
 * contribution and tax with their update times, daily send and receive counters, and last login.
 * DateTime fields use WellKnown, the protobuf Timestamp form. If a timestamp is absent, the field
 * keeps default(DateTime).
 */
using System;
using ProtoBuf;

/// <summary>
/// A guild member: grade, contribution, tax paid and guild storage use.
/// </summary>
[Serializable, ProtoContract(Name = @"NetGuildMemberInfo")]
public class NetGuildMemberInfo
{
	/// <summary>
	/// The user sequence is a FixedSize ulong, eight bytes, matching
	/// NetGuildJoinReqRecvInfo.user_seq.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"user_nickname", DataFormat = DataFormat.Default)]
	public string user_nickname = default(string);

	/// <summary>
	/// Exp and level are uint varints.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"user_exp", DataFormat = DataFormat.TwosComplement)]
	public uint user_exp = default(uint);

	[ProtoMember(4, IsRequired = false, Name = @"user_level", DataFormat = DataFormat.TwosComplement)]
	public uint user_level = default(uint);

	[ProtoMember(5, IsRequired = false, Name = @"master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint master_card_index = default(uint);

	/// <summary>
	/// The grade is an enum here, sent as its integer value. NetGuildWarRankInfo.grade is a raw
	/// byte instead.
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"guild_member_grade", DataFormat = DataFormat.TwosComplement)]
	public NGuildGrade guild_member_grade = default(NGuildGrade);

	[ProtoMember(7, IsRequired = false, Name = @"battle_point", DataFormat = DataFormat.TwosComplement)]
	public uint battle_point = default(uint);

	/// <summary>
	/// Contribution is paired with contributiveness_update_dt, which records when it changed.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"contributiveness", DataFormat = DataFormat.TwosComplement)]
	public uint contributiveness = default(uint);

	[ProtoMember(9, IsRequired = false, Name = @"contributiveness_update_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime contributiveness_update_dt = default(DateTime);

	/// <summary>
	/// Tax is paired with tax_update_dt.
	/// </summary>
	[ProtoMember(10, IsRequired = false, Name = @"tax", DataFormat = DataFormat.TwosComplement)]
	public uint tax = default(uint);

	[ProtoMember(11, IsRequired = false, Name = @"tax_update_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime tax_update_dt = default(DateTime);

	/// <summary>
	/// Both counters are bytes, 0 to 255. A ninth byte increment past 255 wraps to 0 in unchecked
	/// code.
	/// </summary>
	[ProtoMember(12, IsRequired = false, Name = @"gold_send_cnt", DataFormat = DataFormat.TwosComplement)]
	public byte gold_send_cnt = default(byte);

	[ProtoMember(13, IsRequired = false, Name = @"item_recv_cnt", DataFormat = DataFormat.TwosComplement)]
	public byte item_recv_cnt = default(byte);

	/// <summary>
	/// This is the timestamp that goes with item_recv_cnt.
	/// </summary>
	[ProtoMember(14, IsRequired = false, Name = @"item_recv_dt", DataFormat = DataFormat.WellKnown)]
	public DateTime item_recv_dt = default(DateTime);

	/// <summary>
	/// If the server leaves this unset, it reads as default(DateTime), which is DateTime.MinValue.
	/// </summary>
	[ProtoMember(15, IsRequired = false, Name = @"last_login_time", DataFormat = DataFormat.WellKnown)]
	public DateTime last_login_time = default(DateTime);

	/// <summary>
	/// The day of the last guild attendance, as a date string.
	/// </summary>
	[ProtoMember(16, IsRequired = false, Name = @"attendence_day", DataFormat = DataFormat.Default)]
	public string attendence_day = default(string);
}
