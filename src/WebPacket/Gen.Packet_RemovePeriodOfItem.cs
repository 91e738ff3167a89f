/*
 * The item counterpart of the card removal message. The request gives an item sequence, a
 * UseTicket flag and materials, and the reply returns DiamondCount, TicketCount and the resulting
 * NetItemInfo.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;


namespace WebPacket
{
    /// <summary>
    /// 아이템(기간만료 아이템을 삭제합니다.)
    /// </summary>
	[Serializable, ProtoContract(Name = @"remove_period_of_item")]
    public class RemovePeriodOfItem : NetProxy<RemovePeriodOfItem.Request, RemovePeriodOfItem.Response>
    {

        [ProtoContract(Name = @"request_remove_period_of_item")]
        public class Request : RequestPacketHeader
        {
			
			[ProtoMember(1, IsRequired = false, Name = @"ItemSeq", DataFormat = DataFormat.FixedSize)]
			public ulong ItemSeq = default(ulong);
			
			/// <summary>
			/// A true flag is written as a one-byte varint; false is left out, so the receiver
			/// falls back to false.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"UseTicket", DataFormat = DataFormat.Default)]
			public bool UseTicket = default(bool);
			
			[ProtoMember(3, Name = @"use_material", DataFormat = DataFormat.Default)]
			public List<NetUseMaterial> use_material = new List<NetUseMaterial>();

        }

        [ProtoContract(Name = @"response_remove_period_of_item")]
        public class Response : ResponsePacketHeader
        {

			/// <summary>
			/// Counts are uint varints, so 0 costs nothing on the wire and a value like 300 takes
			/// two bytes.
			/// </summary>
			[ProtoMember(2, IsRequired = false, Name = @"DiamondCount", DataFormat = DataFormat.TwosComplement)]
			public uint DiamondCount = default(uint);
			
			[ProtoMember(3, IsRequired = false, Name = @"TicketCount", DataFormat = DataFormat.TwosComplement)]
			public uint TicketCount = default(uint);

			/// <summary>
			/// Starts as an empty NetItemInfo, so it is not null when the reply leaves out tag 4.
			/// </summary>
			[ProtoMember(4, IsRequired = false, Name = @"ResultItemInfo", DataFormat = DataFormat.Default)]
			public NetItemInfo ResultItemInfo = new NetItemInfo();

        }
        
    }
}
