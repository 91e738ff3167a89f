/*
 * Sets or clears the lock on one card. The request gives the card sequence and the wanted state,
 * and the reply adds nothing to its header base.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 카드 잠금 or 잠금 해제
    /// </summary>
	[Serializable, ProtoContract(Name = @"card_lock_or_unlock")]
    public class CardLockOrUnLock : NetProxy<CardLockOrUnLock.Request, CardLockOrUnLock.Response>
    {

        [ProtoContract(Name = @"request_card_lock_or_unlock")]
        public class Request : RequestPacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"CardSeq", DataFormat = DataFormat.FixedSize)]
			public ulong CardSeq = default(ulong);
			
			/// <summary>
			/// false is the default and is not written, so an unlock request carries only the card
			/// sequence on the wire.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"IsLock", DataFormat = DataFormat.Default)]
			public bool IsLock = default(bool);

        }

        [ProtoContract(Name = @"response_card_lock_or_unlock")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
