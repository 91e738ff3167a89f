/*
 * Holds the formation chosen for each troop and game mode, then the levels of four formations, as
 * one flat protobuf-net message. Each formation choice is a byte varint, so values up to 127 take
 * 1 byte and a field left at 0 is not written. Adding a mode means adding a field with a new
 * ProtoMember number. Reusing or shifting an existing number would make older data read into the
 * wrong mode.
 */
using System;
using ProtoBuf;

/// <summary>
/// The formation of each troop and the level of each formation.
/// </summary>
[Serializable, ProtoContract(Name = @"NetTroopsDisposition")]
public class NetTroopsDisposition
{
	/// <summary>
	/// Fields 1 to 3 hold the formations of the three numbered troops.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"formation_1", DataFormat = DataFormat.TwosComplement)]
	public byte formation_1 = default(byte);

	[ProtoMember(2, IsRequired = false, Name = @"formation_2", DataFormat = DataFormat.TwosComplement)]
	public byte formation_2 = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"formation_3", DataFormat = DataFormat.TwosComplement)]
	public byte formation_3 = default(byte);

	[ProtoMember(4, IsRequired = false, Name = @"formation_pvp", DataFormat = DataFormat.TwosComplement)]
	public byte formation_pvp = default(byte);

	/// <summary>
	/// Fields 5 to 7 are the invade counterparts of fields 1 to 3.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"formation_invade_1", DataFormat = DataFormat.TwosComplement)]
	public byte formation_invade_1 = default(byte);

	[ProtoMember(6, IsRequired = false, Name = @"formation_invade_2", DataFormat = DataFormat.TwosComplement)]
	public byte formation_invade_2 = default(byte);

	[ProtoMember(7, IsRequired = false, Name = @"formation_invade_3", DataFormat = DataFormat.TwosComplement)]
	public byte formation_invade_3 = default(byte);

	/// <summary>
	/// Fields 8 to 13 each hold the formation for the one further mode named in the field.
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"formation_tower", DataFormat = DataFormat.TwosComplement)]
	public byte formation_tower = default(byte);

	[ProtoMember(9, IsRequired = false, Name = @"formation_dragon", DataFormat = DataFormat.TwosComplement)]
	public byte formation_dragon = default(byte);

	[ProtoMember(10, IsRequired = false, Name = @"formation_guildWar", DataFormat = DataFormat.TwosComplement)]
	public byte formation_guildWar = default(byte);

	[ProtoMember(11, IsRequired = false, Name = @"formation_raid", DataFormat = DataFormat.TwosComplement)]
	public byte formation_raid = default(byte);

	[ProtoMember(12, IsRequired = false, Name = @"formation_death", DataFormat = DataFormat.TwosComplement)]
	public byte formation_death = default(byte);

	[ProtoMember(13, IsRequired = false, Name = @"formation_roadTrial", DataFormat = DataFormat.TwosComplement)]
	public byte formation_roadTrial = default(byte);

	/// <summary>
	/// Fields 14 to 17 are int levels keyed by the digits in their names; a negative level would
	/// take 10 bytes as a varint.
	/// </summary>
	[ProtoMember(14, IsRequired = false, Name = @"fmt_32_level", DataFormat = DataFormat.TwosComplement)]
	public int fmt_32_level = default(int);

	[ProtoMember(15, IsRequired = false, Name = @"fmt_23_level", DataFormat = DataFormat.TwosComplement)]
	public int fmt_23_level = default(int);

	[ProtoMember(16, IsRequired = false, Name = @"fmt_41_level", DataFormat = DataFormat.TwosComplement)]
	public int fmt_41_level = default(int);

	[ProtoMember(17, IsRequired = false, Name = @"fmt_14_level", DataFormat = DataFormat.TwosComplement)]
	public int fmt_14_level = default(int);
}
