/*
 * Resets the buffs on one item using materials. The reply returns Gold, StoneCount and the
 * resulting item in the same layout as the awaken reply.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 아이템 버프 재설정
    /// </summary>
	[Serializable, ProtoContract(Name = @"item_buff_change")]
    public class ItemBuffChange : NetProxy<ItemBuffChange.Request, ItemBuffChange.Response>
    {

        [ProtoContract(Name = @"request_item_buff_change")]
        public class Request : RequestPacketHeader
        {
			
			/// <summary>
			/// Same request layout as item awaken and buff reset: a fixed64 item sequence at tag 1
			/// and a material list at tag 2.
			/// </summary>
			[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
			public ulong ItemSeq = default(ulong);
			
			[ProtoMember(2, Name = @"use_material", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();

        }

        [ProtoContract(Name = @"response_item_buff_change")]
        public class Response : ResponsePacketHeader
        {

			[ProtoMember(2, IsRequired = false, Name = @"Gold", DataFormat = DataFormat.TwosComplement)]
			public uint Gold = default(uint);
			
			[ProtoMember(3, IsRequired = false, Name = @"StoneCount", DataFormat = DataFormat.TwosComplement)]
			public int StoneCount = default(int);

            /// <summary>
            /// Starts as an empty NetItemInfo, so reading it after a reply without tag 4 gives an
            /// empty object.
            /// </summary>
            [ProtoMember(4, IsRequired = false, Name = @"ResultItem", DataFormat = DataFormat.Default)]
            public NetItemInfo ResultItem = new NetItemInfo();

        }
        
    }
}
