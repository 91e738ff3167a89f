/*
 * Locks or unlocks one item, like the card lock message: a sequence plus the wanted state, with an
 * empty reply body.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 아이템 잠금 or 잠금 해제
    /// </summary>
	[Serializable, ProtoContract(Name = @"item_lock_or_unlock")]
    public class ItemLockOrUnLock : NetProxy<ItemLockOrUnLock.Request, ItemLockOrUnLock.Response>
    {

        [ProtoContract(Name = @"request_item_lock_or_unlock")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Fixed64 keeps every item sequence at 8 bytes on the wire.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
			public ulong ItemSeq = default(ulong);
			
			/// <summary>
			/// Only a true value is written; false is left out as the default.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"IsLock", DataFormat = DataFormat.Default)]
			public bool IsLock = default(bool);

        }

        [ProtoContract(Name = @"response_item_lock_or_unlock")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
