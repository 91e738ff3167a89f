/*
 * Breaks down items chosen by sequence number, with an isRuby flag. The reply returns po_gold and
 * po_ruby plus a list of NetRewardData packages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 아이템 분해
    /// </summary>
	[Serializable, ProtoContract(Name = @"item_de_combine")]
    public class ItemDeCombine : NetProxy<ItemDeCombine.Request, ItemDeCombine.Response>
    {

        [ProtoContract(Name = @"request_item_de_combine")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"isRuby", DataFormat = DataFormat.Default)]
			public bool isRuby = default(bool);
			
			/// <summary>
			/// Null until assigned. Each sequence is a separate fixed64 entry, so ten items take 90
			/// bytes: a one-byte tag plus eight data bytes each.
			/// </summary>
			[ProtoMember(2, Name = @"ItemSeqList", DataFormat = DataFormat.FixedSize)]
			public List<ulong> ItemSeqList = default(List<ulong>);

        }

        [ProtoContract(Name = @"response_item_de_combine")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(1, IsRequired = false, Name = @"po_gold", DataFormat = DataFormat.TwosComplement)]
			public uint po_gold = default(uint);
			
			[ProtoMember(2, IsRequired = false, Name = @"po_ruby", DataFormat = DataFormat.TwosComplement)]
			public uint po_ruby = default(uint);

			/// <summary>
			/// Unlike ItemSeqList this starts empty, so a reply with no packages gives an empty
			/// list, not null.
			/// </summary>
			[ProtoMember(3, Name = @"packages", DataFormat = DataFormat.Default)]
			public List<NetRewardData> packages = new List<NetRewardData>();

        }
        
    }
}
