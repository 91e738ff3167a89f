/*
 * A keep-alive exchange: an empty request answered with a server_time value.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// ping pong
    /// </summary>
	[Serializable, ProtoContract(Name = @"heart_beat")]
    public class HeartBeat : NetProxy<HeartBeat.Request, HeartBeat.Response>
    {

        [ProtoContract(Name = @"request_heart_beat")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_heart_beat")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Encoded as a google.protobuf.Timestamp; DateTime.Kind is not part of that format.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"server_time", DataFormat = DataFormat.WellKnown)]
			public DateTime server_time = default(DateTime);

        }
        
    }
}
