/*
 * Resets the buffs of one item using materials. The request matches the buff change layout, but
 * the reply returns only a list of reward packages.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 아이템 버프 초기화
    /// </summary>
	[Serializable, ProtoContract(Name = @"item_buff_reset")]
    public class ItemBuffReset : NetProxy<ItemBuffReset.Request, ItemBuffReset.Response>
    {

        [ProtoContract(Name = @"request_item_buff_reset")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
			public ulong ItemSeq = default(ulong);
			
			[ProtoMember(2, Name = @"use_material", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();

        }

        [ProtoContract(Name = @"response_item_buff_reset")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Tag 2 with no tag 1 in this reply; the list starts empty, so no packages yields an
			/// empty list.
			/// </summary>
			[ProtoMember(2, Name = @"packages", DataFormat = DataFormat.Default)]
			public List<NetRewardData> packages = new List<NetRewardData>();

        }
        
    }
}
