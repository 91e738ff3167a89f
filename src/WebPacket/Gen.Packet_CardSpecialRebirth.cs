/*
 * Describes a rebirth of a target card index, fed by material card sequences, material item
 * sequences, NetUseMaterial entries and an isSoul_material flag. The reply returns po_gold and the
 * resulting NetCardInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 특별 이전
    /// </summary>
	[Serializable, ProtoContract(Name = @"card_special_rebirth")]
    public class CardSpecialRebirth : NetProxy<CardSpecialRebirth.Request, CardSpecialRebirth.Response>
    {

        [ProtoContract(Name = @"request_card_special_rebirth")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"targetCardIndex", DataFormat = DataFormat.TwosComplement)]
			public uint targetCardIndex = default(uint);
			
			/// <summary>
			/// Starts as null. A caller must assign a list before adding sequences, and a request
			/// received with no material cards leaves it null.
			/// </summary>
			[ProtoMember(2, Name = @"matCardSeqList", DataFormat = DataFormat.FixedSize)]
			public List<ulong> matCardSeqList = default(List<ulong>);
			
			/// <summary>
			/// Same null start as matCardSeqList; each sequence is written as a separate fixed64
			/// entry of 8 data bytes.
			/// </summary>
			[ProtoMember(3, Name = @"matItemSeqList", DataFormat = DataFormat.FixedSize)]
			public List<ulong> matItemSeqList = default(List<ulong>);
			
			/// <summary>
			/// Also null by default; each entry is written as a separate length-prefixed nested
			/// message.
			/// </summary>
			[ProtoMember(4, Name = @"rebirthItemList", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> rebirthItemList = default(List<NetUseMaterial>);

			[ProtoMember(5, IsRequired = false, Name = @"isSoul_material", DataFormat = DataFormat.Default)]
			public bool isSoul_material = default(bool);

        }

        [ProtoContract(Name = @"response_card_special_rebirth")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"po_gold", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold = default(uint);

			/// <summary>
			/// Starts as an empty NetCardInfo, so a reply without tag 2 still yields a non-null
			/// object.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"resultCardInfo", DataFormat = DataFormat.Default)]
			public NetCardInfo resultCardInfo = new NetCardInfo();

        }
        
    }
}
