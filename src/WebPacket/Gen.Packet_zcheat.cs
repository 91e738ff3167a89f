/*
 * Sends a free-form cheat string and receives a string result; both travel as length-prefixed
 * UTF-8.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 치트키 사용
    /// </summary>
	[Serializable, ProtoContract(Name = @"zcheat")]
    public class zCheat : NetProxy<zCheat.Request, zCheat.Response>
    {

        [ProtoContract(Name = @"request_zcheat")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// A null string is left out; the command text is not parsed or checked in this message
			/// type.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"CheatString", DataFormat = DataFormat.Default)]
			public string CheatString = default(string);

        }

        [ProtoContract(Name = @"response_zcheat")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"result", DataFormat = DataFormat.Default)]
			public string result = default(string);

        }
        
    }
}
