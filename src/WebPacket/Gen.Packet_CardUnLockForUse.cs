/*
 * Sends one card sequence number to unlock that card for use; the reply adds no fields to
 * ResponsePacketHeader.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 사용위한 카드 잠금 해제
    /// </summary>
	[Serializable, ProtoContract(Name = @"card_unlock_for_use")]
    public class CardUnLockForUse : NetProxy<CardUnLockForUse.Request, CardUnLockForUse.Response>
    {

        [ProtoContract(Name = @"request_card_unlock_for_use")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Encoded as fixed64 (8 bytes); a zero sequence is left off the wire entirely.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"CardSeq", DataFormat = DataFormat.FixedSize)]
			public ulong CardSeq = default(ulong);

        }

        [ProtoContract(Name = @"response_card_unlock_for_use")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
