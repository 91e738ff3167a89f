/*
 * Refreshes tower timing with an empty request. The reply returns the current monster pattern,
 * next_update_time and server_time.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 던전 정보 요청
    /// </summary>
	[Serializable, ProtoContract(Name = @"infinity_tower_update")]
    public class InfinityTowerUpdate : NetProxy<InfinityTowerUpdate.Request, InfinityTowerUpdate.Response>
    {

        [ProtoContract(Name = @"request_infinity_tower_update")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_infinity_tower_update")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"monster_pattern", DataFormat = DataFormat.TwosComplement)]
			public int monster_pattern = default(int);

			/// <summary>
			/// Both DateTime fields use Timestamp encoding, which carries seconds and nanoseconds
			/// since the Unix epoch.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"next_update_time", DataFormat = DataFormat.WellKnown)]
			public DateTime next_update_time = default(DateTime);

            [ProtoMember(3, IsRequired = false, Name = @"server_time", DataFormat = DataFormat.WellKnown)]
            public DateTime server_time = default(DateTime);

        }
        
    }
}
