/*
 * Awakens one item using NetUseMaterial entries. The reply returns a Gold value, a StoneCount and
 * the resulting NetItemInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 아이템 각성
    /// </summary>
	[Serializable, ProtoContract(Name = @"item_awaken")]
    public class ItemAwaken : NetProxy<ItemAwaken.Request, ItemAwaken.Response>
    {

        [ProtoContract(Name = @"request_item_awaken")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
			public ulong ItemSeq = default(ulong);
			
			[ProtoMember(2, Name = @"use_material", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();

        }

        [ProtoContract(Name = @"response_item_awaken")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Reply tags start at 2, and these three tags match the item buff change reply, which
			/// uses the same names and types.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"Gold", DataFormat = DataFormat.TwosComplement)]
			public uint Gold = default(uint);
			
			/// <summary>
			/// A signed int under TwosComplement, so a negative count would take 10 bytes.
			/// </summary>
			[ProtoMember(3, IsRequired = false, Name = @"StoneCount", DataFormat = DataFormat.TwosComplement)]
			public int StoneCount = default(int);

			/// <summary>
			/// Starts as an empty NetItemInfo, not null, when tag 4 is absent.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"ResultItem", DataFormat = DataFormat.Default)]
			public NetItemInfo ResultItem = new NetItemInfo();

        }
        
    }
}
