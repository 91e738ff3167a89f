/*
 * Logs out with a target login type; the reply declares no fields.
 */
using System;
using System.ComponentModel;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 로그아웃
    /// </summary>
	[Serializable, ProtoContract(Name = @"logout")]
    public class Logout : NetProxy<Logout.Request, Logout.Response>
    {

        [ProtoContract(Name = @"request_logout")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// DefaultValue makes protobuf-net skip this field when it equals PlatformCode.None,
			/// and the receiver then keeps its initializer's value, default(PlatformCode).
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"TargetLoginType", DataFormat = DataFormat.TwosComplement)]
			[DefaultValue(PlatformCode.None)]
			public PlatformCode TargetLoginType = default(PlatformCode);

        }

        [ProtoContract(Name = @"response_logout")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
