using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 무한의 탑 층 클리어
    /// </summary>
	[Serializable, ProtoContract(Name = @"infinity_clear")]
    public class InfinityClear : NetProxy<InfinityClear.Request, InfinityClear.Response>
    {

        /// <summary>
        /// The run's game key and the floor step it cleared.
        /// </summary>
        [ProtoContract(Name = @"request_infinity_clear")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"game_key", DataFormat = DataFormat.Default)]
			public string game_key = default(string);

			[ProtoMember(2, IsRequired = false, Name = @"clear_step", DataFormat = DataFormat.TwosComplement)]
			public uint clear_step = default(uint);

        }

        /// <summary>
        /// Only the header (ret_code) is read.
        /// </summary>
        [ProtoContract(Name = @"response_infinity_clear")]
        public class Response : ResponsePacketHeader
        {

        }
        
    }
}
