/*
 * Carries one castle gate troop over protobuf-net; the ProtoMember numbers 1 to 5 are the wire
 * tags and must match the other side.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The troop defending one castle gate: its cards with their items and skills, and its formation.
/// </summary>
[Serializable, ProtoContract(Name = @"NetCastleGateTroop")]
public class NetCastleGateTroop
{
	/// <summary>
	/// The three lists start empty, not null, so readers can loop over them without a null check.
	/// </summary>
	[ProtoMember(1, Name = @"troop_card_list", DataFormat = DataFormat.Default)]
	public List<NetGuildCardInfo> troop_card_list = new List<NetGuildCardInfo>();

	[ProtoMember(2, Name = @"item_list", DataFormat = DataFormat.Default)]
	public List<NetItemInfo> item_list = new List<NetItemInfo>();

	[ProtoMember(3, Name = @"skill_list", DataFormat = DataFormat.Default)]
	public List<NetCardSkillInfo> skill_list = new List<NetCardSkillInfo>();

	/// <summary>
	/// Optional; an absent value stays the enum's zero default.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"fmt", DataFormat = DataFormat.TwosComplement)]
	public NFormationType fmt = default(NFormationType);

	[ProtoMember(5, IsRequired = false, Name = @"fmt_lv", DataFormat = DataFormat.TwosComplement)]
	public byte fmt_lv = default(byte);
}
