/*
 * Ties a skill level to a card by card_seq, sent as a fixed 8-byte value like
 * NetCardInfo.card_seq. skill_level is a byte, so it ranges from 0 to 255.
 */
using System;
using ProtoBuf;

/// <summary>
/// The level of one skill on one card.
/// </summary>
[Serializable, ProtoContract(Name = @"NetCardSkillInfo")]
public class NetCardSkillInfo
{
	[ProtoMember(1, IsRequired = false, Name = @"card_seq", DataFormat = DataFormat.FixedSize)]
	public ulong card_seq = default(ulong);

	[ProtoMember(2, IsRequired = false, Name = @"skill_index", DataFormat = DataFormat.TwosComplement)]
	public uint skill_index = default(uint);

	[ProtoMember(3, IsRequired = false, Name = @"skill_level", DataFormat = DataFormat.TwosComplement)]
	public byte skill_level = default(byte);
}
