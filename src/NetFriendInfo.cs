/*
 * Declares the protobuf message for a player in a friend list: identity, nickname, experience, the
 * master card shown for them, friendship state and three dates.
 */
using System;
using ProtoBuf;

/// <summary>
/// A friend, a friend request or a player shown like one.
/// </summary>
[Serializable, ProtoContract(Name = @"NetFriendInfo")]
public class NetFriendInfo
{
	/// <summary>
	/// user_seq is a length-delimited string here, while NetFriendMercenaryInfo and
	/// NetGuildCardInfo send user_seq as a fixed 8-byte ulong, so matching them needs a conversion.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.Default)]
	public string user_seq = default(string);

	[ProtoMember(2, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	/// <summary>
	/// Experience comes as a raw unsigned total rather than as a level.
	/// </summary>
	[ProtoMember(3, IsRequired = false, Name = @"user_exp", DataFormat = DataFormat.TwosComplement)]
	public uint user_exp = default(uint);

	[ProtoMember(4, IsRequired = false, Name = @"master_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint master_card_index = default(uint);

	[ProtoMember(5, IsRequired = false, Name = @"state", DataFormat = DataFormat.TwosComplement)]
	public NFriendState state = default(NFriendState);

	/// <summary>
	/// All three dates use the Timestamp form. Any that is left out stays default(DateTime).
	/// </summary>
	[ProtoMember(6, IsRequired = false, Name = @"reg_date", DataFormat = DataFormat.WellKnown)]
	public DateTime reg_date = default(DateTime);

	[ProtoMember(7, IsRequired = false, Name = @"last_access_date", DataFormat = DataFormat.WellKnown)]
	public DateTime last_access_date = default(DateTime);

	[ProtoMember(8, IsRequired = false, Name = @"last_send_honor_date", DataFormat = DataFormat.WellKnown)]
	public DateTime last_send_honor_date = default(DateTime);
}
