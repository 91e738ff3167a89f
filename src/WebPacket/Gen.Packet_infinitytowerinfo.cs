/*
 * Returns infinity tower state for an empty request: clear stages for infinity and dragon, a
 * monster pattern, the next update time and a remained_key count.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 던전 정보 요청
    /// </summary>
	[Serializable, ProtoContract(Name = @"infinity_tower_info")]
    public class InfinityTowerInfo : NetProxy<InfinityTowerInfo.Request, InfinityTowerInfo.Response>
    {

        [ProtoContract(Name = @"request_infinity_tower_info")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_infinity_tower_info")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// An int under TwosComplement, so 0 is left out and a negative value would cost 10
			/// bytes.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"infinity_clear_stage", DataFormat = DataFormat.TwosComplement)]
			public int infinity_clear_stage = default(int);
			
			[ProtoMember(2, IsRequired = false, Name = @"dragon_clear_stage", DataFormat = DataFormat.TwosComplement)]
			public int dragon_clear_stage = default(int);
			
			[ProtoMember(3, IsRequired = false, Name = @"monster_pattern", DataFormat = DataFormat.TwosComplement)]
			public int monster_pattern = default(int);
			
			/// <summary>
			/// A google.protobuf.Timestamp; readers see DateTime's default value when the reply
			/// leaves it out.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"next_update_time", DataFormat = DataFormat.WellKnown)]
			public DateTime next_update_time = default(DateTime);
			
			/// <summary>
			/// A uint varint; an absent tag reads as 0.
			/// </summary>
			[ProtoMember(5, IsRequired = false, Name = @"remained_key", DataFormat = DataFormat.TwosComplement)]
			public uint remained_key = default(uint);

        }
        
    }
}
