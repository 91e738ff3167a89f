/*
 * Describes one post box mail: who sent it, its text, three generic numeric arguments, read state,
 * expiry and an optional attached reward. The reward is a nested NetRewardData that stays null
 * when nothing is attached. A null member is not written to the wire.
 */
using System;
using ProtoBuf;

/// <summary>
/// A mail in the post box, with the reward attached to it (package) if any.
/// </summary>
[Serializable, ProtoContract(Name = @"NetPostInfo")]
public class NetPostInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"postSeq", DataFormat = DataFormat.FixedSize)]
	public ulong postSeq = default(ulong);

	/// <summary>
	/// postGroup is a byte sent as a varint, so values 128 to 255 take 2 bytes and 0 is left out.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"postGroup", DataFormat = DataFormat.TwosComplement)]
	public byte postGroup = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"type", DataFormat = DataFormat.TwosComplement)]
	public NPostType type = default(NPostType);

	[ProtoMember(4, IsRequired = false, Name = @"senderSeq", DataFormat = DataFormat.FixedSize)]
	public ulong senderSeq = default(ulong);

	[ProtoMember(5, IsRequired = false, Name = @"senderNickname", DataFormat = DataFormat.Default)]
	public string senderNickname = default(string);

	[ProtoMember(6, IsRequired = false, Name = @"message", DataFormat = DataFormat.Default)]
	public string message = default(string);

	/// <summary>
	/// arg1 to arg3 are fixed 8-byte fields; this message gives them no meaning of its own.
	/// </summary>
	[ProtoMember(7, IsRequired = false, Name = @"arg1", DataFormat = DataFormat.FixedSize)]
	public ulong arg1 = default(ulong);

	[ProtoMember(8, IsRequired = false, Name = @"arg2", DataFormat = DataFormat.FixedSize)]
	public ulong arg2 = default(ulong);

	[ProtoMember(9, IsRequired = false, Name = @"arg3", DataFormat = DataFormat.FixedSize)]
	public ulong arg3 = default(ulong);

	[ProtoMember(10, IsRequired = false, Name = @"isRead", DataFormat = DataFormat.Default)]
	public bool isRead = default(bool);

	/// <summary>
	/// WellKnown sends the DateTime as a protobuf Timestamp of seconds and nanoseconds.
	/// </summary>
	[ProtoMember(11, IsRequired = false, Name = @"expireTime", DataFormat = DataFormat.WellKnown)]
	public DateTime expireTime = default(DateTime);

	[ProtoMember(12, IsRequired = false, Name = @"package", DataFormat = DataFormat.Default)]
	public NetRewardData package = default(NetRewardData);
}
