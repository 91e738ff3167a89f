/*
 * Declares the protobuf message for one event: its number and type, a reward id, begin, end and
 * reset times, twenty signed Data settings and five UserData progress values. Every number is a
 * varint, and the times use the Timestamp well-known form. protobuf-net matches each value by its
 * tag, so tags must stay as they are for both sides to agree.
 */
using System;
using ProtoBuf;

/// <summary>
/// A running game event. Data1 to Data20 hold the event's settings and UserData the player's progress
/// in it; what each one means depends on eventType.
/// </summary>
[Serializable, ProtoContract(Name = @"NetEventInfo")]
public class NetEventInfo
{
	/// <summary>
	/// eventNum is an unsigned varint. An absent field also reads as 0, so a sent 0 cannot be told
	/// apart from one left out.
	/// </summary>
	[ProtoMember(1, IsRequired = false, Name = @"eventNum", DataFormat = DataFormat.TwosComplement)]
	public uint eventNum = default(uint);

	/// <summary>
	/// The enum is written as its numeric value, so NEventType member numbers must stay stable for
	/// old and new data to decode alike.
	/// </summary>
	[ProtoMember(2, IsRequired = false, Name = @"eventType", DataFormat = DataFormat.TwosComplement)]
	public NEventType eventType = default(NEventType);

	[ProtoMember(3, IsRequired = false, Name = @"rewardId", DataFormat = DataFormat.TwosComplement)]
	public uint rewardId = default(uint);

	/// <summary>
	/// Begin and end each come as a date plus a separate signed hour field, and nothing in this
	/// class combines the two.
	/// </summary>
	[ProtoMember(4, IsRequired = false, Name = @"beginDate", DataFormat = DataFormat.WellKnown)]
	public DateTime beginDate = default(DateTime);

	/// <summary>
	/// A beginHour left off the wire reads as 0, the same as a sent 0.
	/// </summary>
	[ProtoMember(5, IsRequired = false, Name = @"beginHour", DataFormat = DataFormat.TwosComplement)]
	public int beginHour = default(int);

	[ProtoMember(6, IsRequired = false, Name = @"endDate", DataFormat = DataFormat.WellKnown)]
	public DateTime endDate = default(DateTime);

	[ProtoMember(7, IsRequired = false, Name = @"endHour", DataFormat = DataFormat.TwosComplement)]
	public int endHour = default(int);

	/// <summary>
	/// resetDate is its own Timestamp. If it is left out, it stays default(DateTime).
	/// </summary>
	[ProtoMember(8, IsRequired = false, Name = @"resetDate", DataFormat = DataFormat.WellKnown)]
	public DateTime resetDate = default(DateTime);

	/// <summary>
	/// Data n sits on tag n + 8, so Data1 is tag 9 and Data20 is tag 28.
	/// </summary>
	[ProtoMember(9, IsRequired = false, Name = @"Data1", DataFormat = DataFormat.TwosComplement)]
	public int Data1 = default(int);

	/// <summary>
	/// The Data fields are signed ints with TwosComplement, so a negative value such as -1 goes out
	/// as a 10-byte varint, while 0 to 127 take one byte.
	/// </summary>
	[ProtoMember(10, IsRequired = false, Name = @"Data2", DataFormat = DataFormat.TwosComplement)]
	public int Data2 = default(int);

	[ProtoMember(11, IsRequired = false, Name = @"Data3", DataFormat = DataFormat.TwosComplement)]
	public int Data3 = default(int);

	[ProtoMember(12, IsRequired = false, Name = @"Data4", DataFormat = DataFormat.TwosComplement)]
	public int Data4 = default(int);

	[ProtoMember(13, IsRequired = false, Name = @"Data5", DataFormat = DataFormat.TwosComplement)]
	public int Data5 = default(int);

	[ProtoMember(14, IsRequired = false, Name = @"Data6", DataFormat = DataFormat.TwosComplement)]
	public int Data6 = default(int);

	[ProtoMember(15, IsRequired = false, Name = @"Data7", DataFormat = DataFormat.TwosComplement)]
	public int Data7 = default(int);

	[ProtoMember(16, IsRequired = false, Name = @"Data8", DataFormat = DataFormat.TwosComplement)]
	public int Data8 = default(int);

	[ProtoMember(17, IsRequired = false, Name = @"Data9", DataFormat = DataFormat.TwosComplement)]
	public int Data9 = default(int);

	[ProtoMember(18, IsRequired = false, Name = @"Data10", DataFormat = DataFormat.TwosComplement)]
	public int Data10 = default(int);

	[ProtoMember(19, IsRequired = false, Name = @"Data11", DataFormat = DataFormat.TwosComplement)]
	public int Data11 = default(int);

	[ProtoMember(20, IsRequired = false, Name = @"Data12", DataFormat = DataFormat.TwosComplement)]
	public int Data12 = default(int);

	[ProtoMember(21, IsRequired = false, Name = @"Data13", DataFormat = DataFormat.TwosComplement)]
	public int Data13 = default(int);

	[ProtoMember(22, IsRequired = false, Name = @"Data14", DataFormat = DataFormat.TwosComplement)]
	public int Data14 = default(int);

	[ProtoMember(23, IsRequired = false, Name = @"Data15", DataFormat = DataFormat.TwosComplement)]
	public int Data15 = default(int);

	[ProtoMember(24, IsRequired = false, Name = @"Data16", DataFormat = DataFormat.TwosComplement)]
	public int Data16 = default(int);

	[ProtoMember(25, IsRequired = false, Name = @"Data17", DataFormat = DataFormat.TwosComplement)]
	public int Data17 = default(int);

	[ProtoMember(26, IsRequired = false, Name = @"Data18", DataFormat = DataFormat.TwosComplement)]
	public int Data18 = default(int);

	[ProtoMember(27, IsRequired = false, Name = @"Data19", DataFormat = DataFormat.TwosComplement)]
	public int Data19 = default(int);

	[ProtoMember(28, IsRequired = false, Name = @"Data20", DataFormat = DataFormat.TwosComplement)]
	public int Data20 = default(int);

	/// <summary>
	/// UserData tags run from 29 to 33 without gaps while the names skip 3 and 4, so tag 31 carries
	/// UserData5 and tag 33 carries UserData7.
	/// </summary>
	[ProtoMember(29, IsRequired = false, Name = @"UserData1", DataFormat = DataFormat.TwosComplement)]
	public int UserData1 = default(int);

	[ProtoMember(30, IsRequired = false, Name = @"UserData2", DataFormat = DataFormat.TwosComplement)]
	public int UserData2 = default(int);

	[ProtoMember(31, IsRequired = false, Name = @"UserData5", DataFormat = DataFormat.TwosComplement)]
	public int UserData5 = default(int);

	[ProtoMember(32, IsRequired = false, Name = @"UserData6", DataFormat = DataFormat.TwosComplement)]
	public int UserData6 = default(int);

	/// <summary>
	/// Each tag number belongs to one member only. A field added later needs a tag not yet used,
	/// and the highest in use is 33.
	/// </summary>
	[ProtoMember(33, IsRequired = false, Name = @"UserData7", DataFormat = DataFormat.TwosComplement)]
	public int UserData7 = default(int);
}
