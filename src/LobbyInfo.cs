/*
 * Describes the lobby server's account reply as a protobuf-net contract; the nested TroopInfo is
 * carried whole as field 11. Every member is optional, so a field the reply leaves out keeps its
 * initial value. The tag numbers and DataFormat settings fix the wire layout, so changing either
 * stops existing replies from reading correctly.
 */
using System;
using ProtoBuf;

/// <summary>
/// The account's state as the lobby server hands it over: session, currencies, master card and
/// the base troop's formation. ServerTime is the server's local time as "yyyyMMddHHmmss".
/// </summary>
[Serializable, ProtoContract(Name = @"LobbyInfo")]
public class LobbyInfo
{
	[Serializable, ProtoContract(Name = @"TroopInfo")]
	public class TroopInfo
	{
		/// <summary>
		/// The TwosComplement format writes each of these as a varint; Formation1 is limited to
		/// 0–255 by its byte type.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name = @"Formation1", DataFormat = DataFormat.TwosComplement)]
		public byte Formation1 = default(byte);

		[ProtoMember(2, IsRequired = false, Name = @"Camp32Level", DataFormat = DataFormat.TwosComplement)]
		public int Camp32Level = default(int);

		[ProtoMember(3, IsRequired = false, Name = @"Camp23Level", DataFormat = DataFormat.TwosComplement)]
		public int Camp23Level = default(int);

		[ProtoMember(4, IsRequired = false, Name = @"Camp41Level", DataFormat = DataFormat.TwosComplement)]
		public int Camp41Level = default(int);

		[ProtoMember(5, IsRequired = false, Name = @"Camp14Level", DataFormat = DataFormat.TwosComplement)]
		public int Camp14Level = default(int);
	}

	/// <summary>
	/// Default format for a string means length-prefixed UTF-8 text.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"SessionKey", DataFormat = DataFormat.Default)]
	public string SessionKey = default(string);

	[ProtoMember(2, IsRequired = false, Name = @"ServerTime", DataFormat = DataFormat.Default)]
	public string ServerTime = default(string);

	[ProtoMember(3, IsRequired = false, Name = @"NickName", DataFormat = DataFormat.Default)]
	public string NickName = default(string);

	[ProtoMember(4, IsRequired = false, Name = @"UserExp", DataFormat = DataFormat.TwosComplement)]
	public int UserExp = default(int);

	[ProtoMember(5, IsRequired = false, Name = @"Gold", DataFormat = DataFormat.TwosComplement)]
	public int Gold = default(int);

	[ProtoMember(6, IsRequired = false, Name = @"Ruby", DataFormat = DataFormat.TwosComplement)]
	public int Ruby = default(int);

	[ProtoMember(7, IsRequired = false, Name = @"Diamond", DataFormat = DataFormat.TwosComplement)]
	public int Diamond = default(int);

	[ProtoMember(8, IsRequired = false, Name = @"Crystal", DataFormat = DataFormat.TwosComplement)]
	public int Crystal = default(int);

	/// <summary>
	/// FixedSize writes this as eight raw bytes instead of a varint, and the server's encoding must
	/// match.
	/// </summary>
	[ProtoMember(9, IsRequired = false, Name = @"MasterCardSeq", DataFormat = DataFormat.FixedSize)]
	public ulong MasterCardSeq = default(ulong);

	[ProtoMember(10, IsRequired = false, Name = @"MasterCardIndex", DataFormat = DataFormat.TwosComplement)]
	public int MasterCardIndex = default(int);

	/// <summary>
	/// Starts as an empty TroopInfo, so it is not null when field 11 is absent.
	/// </summary>
	[ProtoMember(11, IsRequired = false, Name = @"LobbyTroopInfo", DataFormat = DataFormat.Default)]
	public TroopInfo LobbyTroopInfo = new TroopInfo();
}
