/*
 * Asks for daily dungeon status with an empty request. The reply holds a CanFreeStart flag and a
 * DailyStartCount byte.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 일일 던전 정보
    /// </summary>
	[Serializable, ProtoContract(Name = @"daily_dungeon_info")]
    public class DailyDungeonInfo : NetProxy<DailyDungeonInfo.Request, DailyDungeonInfo.Response>
    {

        [ProtoContract(Name = @"request_daily_dungeon_info")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_daily_dungeon_info")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"CanFreeStart", DataFormat = DataFormat.Default)]
			public bool CanFreeStart = default(bool);
			
			/// <summary>
			/// A byte sent as a varint, so its range is 0–255, and counts up to 127 take one byte.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"DailyStartCount", DataFormat = DataFormat.TwosComplement)]
			public byte DailyStartCount = default(byte);

        }
        
    }
}
