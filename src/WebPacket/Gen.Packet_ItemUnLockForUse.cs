/*
 * Sends one item sequence number to unlock that item for use; the reply carries nothing beyond
 * ResponsePacketHeader.
 */
using System;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 사용 위한 아이템 잠금해제
    /// </summary>
	[Serializable, ProtoContract(Name = @"item_unlock_for_use")]
    public class ItemUnLockForUse : NetProxy<ItemUnLockForUse.Request, ItemUnLockForUse.Response>
    {

        [ProtoContract(Name = @"request_item_unlock_for_use")]
        public class Request : RequestPacketHeader
        {

			/// <summary>
			/// Written as fixed64 under tag 1; a zero value is left off the wire, so the receiver
			/// ends with its own default of 0.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
			public ulong ItemSeq = default(ulong);

        }

        [ProtoContract(Name = @"response_item_unlock_for_use")]
        public class Response : ResponsePacketHeader
        {


        }
        
    }
}
