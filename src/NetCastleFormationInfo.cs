/*
 * Declares the protobuf message for a castle's defence layout. Tags 1 to 4 name the formation set
 * on each of the four gates, and tags 5 to 8 give formation levels, all as one-byte varints.
 */
using System;
using ProtoBuf;

/// <summary>
/// The formation of each castle gate (door, wall, tower, room) and the level of each formation.
/// </summary>
[Serializable, ProtoContract(Name = @"NetCastleFormationInfo")]
public class NetCastleFormationInfo
{
	/// <summary>
	/// Gate formations are bytes. A gate sent as 0 is left off the wire and reads back as 0.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"formation_1", DataFormat = DataFormat.TwosComplement)]
	public byte formation_1 = default(byte);

	[ProtoMember(2, IsRequired = false, Name = @"formation_2", DataFormat = DataFormat.TwosComplement)]
	public byte formation_2 = default(byte);

	[ProtoMember(3, IsRequired = false, Name = @"formation_3", DataFormat = DataFormat.TwosComplement)]
	public byte formation_3 = default(byte);

	[ProtoMember(4, IsRequired = false, Name = @"formation_4", DataFormat = DataFormat.TwosComplement)]
	public byte formation_4 = default(byte);

	/// <summary>
	/// Levels sit in their own four fields, apart from the gate choices, so changing which
	/// formation a gate uses only touches tags 1 to 4.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"fmt_32_level", DataFormat = DataFormat.TwosComplement)]
	public byte fmt_32_level = default(byte);

	[ProtoMember(6, IsRequired = false, Name = @"fmt_23_level", DataFormat = DataFormat.TwosComplement)]
	public byte fmt_23_level = default(byte);

	[ProtoMember(7, IsRequired = false, Name = @"fmt_41_level", DataFormat = DataFormat.TwosComplement)]
	public byte fmt_41_level = default(byte);

	[ProtoMember(8, IsRequired = false, Name = @"fmt_14_level", DataFormat = DataFormat.TwosComplement)]
	public byte fmt_14_level = default(byte);
}
