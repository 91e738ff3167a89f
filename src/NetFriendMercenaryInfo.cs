/*
 * Declares the protobuf message for an offered mercenary: the owner's seq and nickname, then the
 * card's seq, index, level, enhance value and costume.
 */
using System;
using ProtoBuf;

/// <summary>
/// A mercenary a friend or a top-ranked player offers: the owner and the card.
/// </summary>
[Serializable, ProtoContract(Name = @"NetFriendMercenaryInfo")]
public class NetFriendMercenaryInfo
{
	/// <summary>
	/// The owner and card seqs are fixed 8-byte values, the same form NetCardInfo uses for its
	/// seqs.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"user_seq", DataFormat = DataFormat.FixedSize)]
	public ulong user_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"nick_name", DataFormat = DataFormat.Default)]
	public string nick_name = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"mercenary_card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong mercenary_card_seq = default(ulong);

	[ProtoMember(4, IsRequired = false, Name = @"mercenary_card_index", DataFormat = DataFormat.TwosComplement)]
	public uint mercenary_card_index = default(uint);

	/// <summary>
	/// The level is sent directly as a signed int, whereas NetCardInfo sends card_exp. The enhance
	/// value is signed here but unsigned as card_enhance_point there.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"mercenary_card_level", DataFormat = DataFormat.TwosComplement)]
	public int mercenary_card_level = default(int);

	[ProtoMember(6, IsRequired = false, Name = @"mercenary_card_enhance", DataFormat = DataFormat.TwosComplement)]
	public int mercenary_card_enhance = default(int);

	[ProtoMember(7, IsRequired = false, Name = @"mercenary_costume_index", DataFormat = DataFormat.TwosComplement)]
	public uint mercenary_costume_index = default(uint);
}
