/*
 * Requests the list of platforms linked to the account; the request has no fields of its own, and
 * the reply returns PlatformCode values.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 연동 플랫폼 가져오기
    /// </summary>
	[Serializable, ProtoContract(Name = @"get_linked_platform")]
    public class GetLinkedPlatform : NetProxy<GetLinkedPlatform.Request, GetLinkedPlatform.Response>
    {

        [ProtoContract(Name = @"request_get_linked_platform")]
        public class Request : RequestPacketHeader
        {


        }

        [ProtoContract(Name = @"response_get_linked_platform")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Each enum value is written as a varint of its integer value; the list starts empty,
			/// so a reply without entries yields an empty list rather than null.
			/// </summary>
			[ProtoMember(1, Name = @"platformList", DataFormat = DataFormat.TwosComplement)]
			public List<PlatformCode> platformList = new List<PlatformCode>();

        }
        
    }
}
